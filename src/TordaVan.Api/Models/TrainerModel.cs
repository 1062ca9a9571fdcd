/*
 * A trainer at a company, party and site. EmployeeId is optional, and the Outsider flag sits with
 * separate outsider code, name and email fields.
 */
namespace TordaVan.Api.Models
{
    public class TrainerModel
    {
        public int TrainerId { get; set; }
        public int CompanyId { get; set; }
        public int PartyId { get; set; }
        public int SiteId { get; set; }
        public int? EmployeeId { get; set; }
        public bool Outsider { get; set; }
        public string OutsiderCode { get; set; } = null!;
        public string OutsiderName { get; set; } = null!;
        public string OutsiderEmailId { get; set; } = null!;
        public int? UserId { get; set; }
    }
}
