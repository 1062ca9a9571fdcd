/*
 * Describes one trainer tied to a company, party and site, who is either an employee or an
 * outsider identified by code, name and email, with name strings carried beside the ids.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class TrainerDto
    {
        public int TrainerId { get; set; }
        public int CompanyId { get; set; }
        public int PartyId { get; set; }
        public int SiteId { get; set; }
        public int? EmployeeId { get; set; }
        /// <summary>
        /// Nothing here checks that Outsider agrees with which fields are filled; EmployeeId and
        /// UserId are nullable and can stay null.
        /// </summary>
        public bool Outsider { get; set; }
        public string? OutsiderCode { get; set; }
        public string? OutsiderName { get; set; }
        public int? UserId { get; set; }
        public string? CompanyName { get; set; }
        public string? PartyName { get; set; }
        public string? SiteName { get; set; }
        public string? EmployeeName { get; set; }
        public string? OutsiderEmailId { get; set; }
    }
}
