/*
 * Plain data holder with no logic; the ids and the three dates are non-nullable, so they read 0 or
 * DateTime.MinValue when unset, while TotalValue and the license fields may be null.
 */
namespace TordaVan.Api.Models
{
    public class WorkOrderModel
    {
        public int WorkOrderId { get; set; }
        public int CompanyId { get; set; }
        public string? PartyType { get; set; }
        public int PartyId { get; set; }
        public int SiteId { get; set; }
        /// <summary>
        /// WorkOrderTypeId is a string here, while the other work-order models hold it as an int.
        /// </summary>
        public string? WorkOrderTypeId { get; set; }
        public string? WorkOrderNo { get; set; }
        public string? TemporaryWorkOrderNo { get; set; }
        public DateTime WorkOrderDate { get; set; }
        public DateTime WorkOrderFromDate { get; set; }
        public DateTime WorkOrderToDate { get; set; }
        public decimal? TotalValue { get; set; }
        public string? LicenseNo { get; set; }
        public DateTime? LicenseExpiryDate { get; set; }
        public DateTime? LicenseApplicableFrom { get; set; }
        public string? LicenseUploadUrl { get; set; }
        public int? UserId { get; set; }
    }
}
