/*
 * Describes a party with code, name, type, location ids, address lines, tax and registration
 * numbers, two sets of contact details, credit terms and an operational flag. A dropdown shape
 * keeps only id, name and type. An address shape repeats the location fields and adds city and
 * area names. In PartyModel the country, state, district, city and area ids are plain ints that
 * read 0 when unset, while sector, zone and sub-zone ids are nullable.
 */
namespace TordaVan.Api.Models
{
    public class PartyModel
    {
        public int PartyId { get; set; }
        public string PartyCode { get; set; } = null!;  
        public string PartyName { get; set; } = null!;
        public string PartyType { get; set; } = null!;
        public int? CompanyId { get; set; }
        public int? SectorId { get; set; }
        public int? ZoneId { get; set; }
        public int? SubZoneId { get; set; }
        public string Address1 { get; set; } = null!;
        public string Address2 { get; set; } = null!;
        public string PostOffice { get; set; } = null!;
        public string PoliceStation { get; set; } = null!;
        public int DistrictId { get; set; }
        public int CityId { get; set; }
        public int AreaId { get; set; }
        /// <summary>
        /// Held as a number, not text, and reads 0 when not set.
        /// </summary>
        public int Pincode { get; set; }
        /// <summary>
        /// These numbers are nullable strings without the null! initializer, so null is an expected
        /// value for them.
        /// </summary>
        public string? GstiNumber { get; set; }
        public string? PanNumber { get; set; }
        public string? UdyogAadhaarNo { get; set; }
        public string? CinNumber { get; set; }
        /// <summary>
        /// Contacts come as two fixed parallel sets ending in 1 and 2 rather than a list, so this
        /// type has room for at most two.
        /// </summary>
        public string EmailId1 { get; set; } = null!;
        public string EmailId2 { get; set; } = null!;
        public string ContactNo1 { get; set; } = null!;
        public string ContactNo2 { get; set; } = null!;
        public string ContactPerson1 { get; set; } = null!;
        public string ContactPerson2 { get; set; } = null!;
        public string Designation1 { get; set; } = null!;
        public string Designation2 { get; set; } = null!;
        /// <summary>
        /// Nullable ints, so null means no value given, distinct from 0.
        /// </summary>
        public int? CreditLimit { get; set; }
        public int? CreditDays { get; set; }
        /// <summary>
        /// Reads false when not set.
        /// </summary>
        public bool Operational { get; set; }
        public int CountryId { get; set; }
        public int StateId { get; set; }
        public int? UserId { get; set; }

    }
    public class PartyDropdownModel
    {
        public int PartyId { get; set; }
        public string PartyName { get; set; } = null!;

        public string PartyType { get; set; } = null!;
    }

    /// <summary>
    /// Repeats PartyModel's address fields and adds CityName and AreaName text beside CityId and
    /// AreaId.
    /// </summary>
    public class RegisteredAddressModel
    {
        public int CountryId { get; set; }
        public int StateId { get; set; }
        public int? SectorId { get; set; }
        public int? ZoneId { get; set; }
        public int? SubZoneId { get; set; }
        public string Address1 { get; set; } = null!;
        public string Address2 { get; set; } = null!;
        public string PostOffice { get; set; } = null!;
        public string PoliceStation { get; set; } = null!;
        public int DistrictId { get; set; }
        public int Pincode { get; set; }
        public int CityId { get; set; }
        public int AreaId { get; set; }
        public string CityName { get; set; } = null!;
        public string AreaName { get; set; } = null!;
    }
}
