/*
 * Full party record with no behaviour: identity, company, sector and zone references, address, tax
 * registration numbers, contact people and credit terms. Optional references are int? and text is
 * string?, while the country, state, district, city and area ids are plain ints that read 0 when
 * unset.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class PartyDto
    {
        public int PartyId { get; set; }
        public string? PartyCode { get; set; }
        public string? PartyName { get; set; }
        public string? PartyType { get; set; }
        public int? CompanyId { get; set; }
        public string? CompanyName { get; set; }
        public int? SectorId { get; set; }
        public string? SectorName { get; set; }
        public int? ZoneId { get; set; }
        public string? ZoneName { get; set; }
        public int? SubZoneId { get; set; }
        public string? SubZoneName { get; set; }
        public string? Address1 { get; set; }
        public string? Address2 { get; set; }
        public string? PostOffice { get; set; }
        public string? PoliceStation { get; set; }
        public int CountryId { get; set; }
        public int StateId { get; set; }
        public int DistrictId { get; set; }
        public string? DistrictName { get; set; }
        public int CityId { get; set; }
        public string? CityName { get; set; }
        public int AreaId { get; set; }
        public string? AreaName { get; set; }
        /// <summary>
        /// Held as an int, whereas the print-oriented DTOs carry pincodes as strings.
        /// </summary>
        public int Pincode { get; set; }
        public string? GstiNumber { get; set; }
        public string? PanNumber { get; set; }
        public string? UdyogAadhaarNo { get; set; }
        public string? CinNumber { get; set; }
        public string? EmailId1 { get; set; }
        public string? EmailId2 { get; set; }
        public string? ContactNo1 { get; set; }
        public string? ContactNo2 { get; set; }
        public string? ContactPerson1 { get; set; }
        public string? ContactPerson2 { get; set; }
        public string? Designation1 { get; set; }
        public string? Designation2 { get; set; }
        /// <summary>
        /// Nullable, so a party with no credit limit or credit days gives null rather than 0.
        /// </summary>
        public int? CreditLimit { get; set; }
        public int? CreditDays { get; set; }
        public bool Operational { get; set; }
        /// <summary>
        /// A separate int count, not a collection; PartyBankDto holds the bank rows themselves.
        /// </summary>
        public int BankCount { get; set; }
    }
}
