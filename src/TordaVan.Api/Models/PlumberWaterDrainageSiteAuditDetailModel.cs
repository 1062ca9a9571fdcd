/*
 * One checklist line of a plumbing and water audit. It refers to its parent audit and to a
 * statement text by id, and records an observation and remarks.
 */
namespace TordaVan.Api.Models
{
    public class PlumberWaterDrainageSiteAuditDetailModel
    {
        public int PlumbingWaterDetailSiteAuditId { get; set; }
        public int PlumbingWaterSiteAuditId { get; set; }
        public int StatementTextId { get; set; }
        public string? StatementText { get; set; }
        public string? Observation { get; set; }
        public string? Remaks { get; set; }
    }
}
