/*
 * Header of a quality audit at a site and work order, with checkpoint counts and a compliance
 * percentage.
 */
namespace TordaVan.Api.Models
{
    public class QualityAuditModel
    {
        public int CompanyId { get; set; }
        public int PartyId { get; set; }
        public int SiteId { get; set; }
        public int WorkOrderId { get; set; }
        public int UserId { get; set; }
        /// <summary>
        /// The counts and the percentage are nullable and independent. Nothing here derives one
        /// from the others.
        /// </summary>
        public int? NoOfCheckPointCompiled { get; set; }
        public int? TotalNoOfCheckPoints { get; set; }
        public decimal? Compliance_percentage { get; set; }
        public DateTime QualityAuditDate { get; set; }
    }
}
