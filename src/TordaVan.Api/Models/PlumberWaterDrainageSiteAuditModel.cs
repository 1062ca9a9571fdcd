/*
 * One plumbing and water site audit. Its check-in, check-out and audit date appear both as
 * DateTime and as text, along with display names for site, user, work order, party and company,
 * and its checklist lines.
 */
namespace TordaVan.Api.Models
{
    public class PlumberWaterDrainageSiteAuditModel
    {
        public int PlumbingWaterSiteAuditId { get; set; }
        public int SiteId { get; set; }
        public int WorkOrderId { get; set; }
        public int UserId { get; set; }
        public DateTime Checkin { get; set; }
        public DateTime Checkout { get; set; }
        public DateTime AuditDate { get; set; }
        public string? SiteName { get; set; }
        public string? UserName { get; set; }
        public string? WorkOrderNo { get; set; }
        public string? CheckinString { get; set; }
        public string? CheckoutString { get; set; }
        public string? AuditDateString { get; set; }
        public string? PartyName { get; set; }
        public string? CompanyName { get; set; }
        /// <summary>
        /// DetailList starts as an empty list, so lines can be added or enumerated without a null
        /// check.
        /// </summary>
        public List<PlumberWaterDrainageSiteAuditDetailModel> DetailList { get; set; } = new();
    }
}
