/*
 * Quality audit header with company, party, site, work order and user names beside their ids; it
 * has no logic.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class QualityAuditDto
    {
        public int QualityAuditId { get; set; }
        public int CompanyId { get; set; }
        public int PartyId { get; set; }
        public int SiteId { get; set; }
        public int WorkOrderId { get; set; }
        public int UserId { get; set; }
        public int? NoOfCheckPointCompiled { get; set; }
        public int? TotalNoOfCheckPoints { get; set; }
        /// <summary>
        /// Nullable and stored as given. Nothing here computes it from NoOfCheckPointCompiled and
        /// TotalNoOfCheckPoints, which are also nullable.
        /// </summary>
        public decimal? Compliance_percentage { get; set; }
        public DateTime QualityAuditDate { get; set; }
        public string CompanyName { get; set; } = null!;
        public string PartyName { get; set; } = null!;
        public string SiteName { get; set; } = null!;
        public string WorkOrderNo { get; set; } = null!;
        public string UserName { get; set; } = null!;
        public string QualityAuditDateString { get; set; } = null!;
    }
}
