/*
 * Carries site, work order, user and audit date values, each of which may be null.
 */
namespace TordaVan.Api.Models
{
    public class DieselGeneratorFuelCheckSiteAuditGetModel
    {
        public int? SiteId { get; set; }
        public int? WorkOrderId { get; set; }
        public int? UserId { get; set; }
        public DateTime? AuditDate { get; set; }
    }
   
}
