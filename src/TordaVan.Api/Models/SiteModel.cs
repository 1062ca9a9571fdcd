namespace TordaVan.Api.Models
{
    /// <summary>
    /// One client site under a party. It holds a code, optional sector, zone and sub-zone ids, a
    /// postal address with district, city, area and pincode, contact slots, a GST number and an
    /// operational flag.
    /// </summary>
    public class SiteModel
    {
        public int SiteId { get; set; }
        public string SiteName { get; set; }
        /// <summary>
        /// EmailId1 and SiteContactPerson1 sit apart from the four numbered contact groups below.
        /// Each group holds a person, number and designation, and from the second group on, an
        /// email.
        /// </summary>
        public string EmailId1 { get; set; }
        public string SiteContactPerson1 { get; set; }
        public string SiteCode { get; set; }
        public int PartyId { get; set; }
        public int? SectorId { get; set; }
        public int? ZoneId { get; set; }
        public int? SubZoneId { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string PostOffice { get; set; }
        public string PoliceStation { get; set; }
        /// <summary>
        /// District, city and area ids are required ints, while the sector, zone and sub-zone ids
        /// above are nullable.
        /// </summary>
        public int DistrictId { get; set; }
        public int CityId { get; set; }
        public int AreaId { get; set; }
        public int Pincode { get; set; }
        public string ContactPerson1 { get; set; }
        public string ContactNo1 { get; set; }
        public string Designation1 { get; set; }
        public string ContactPerson2 { get; set; }
        public string ContactNo2 { get; set; }
        public string EmailId2 { get; set; }
        public string Designation2 { get; set; }
        public string ContactPerson3 { get; set; }
        public string ContactNo3 { get; set; }
        public string EmailId3 { get; set; }
        public string Designation3 { get; set; }
        public string ContactPerson4 { get; set; }
        public string ContactNo4 { get; set; }
        public string EmailId4 { get; set; }
        public string Designation4 { get; set; }
        public string GstiNumber { get; set; }
        public int UserId { get; set; }
        public bool Operational { get; set; }
    }
}
