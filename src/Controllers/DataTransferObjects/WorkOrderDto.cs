/*
 * Describes one work order: owner company, party type, party and site, type, numbers, dates as
 * text, days left, total value and licence details, with names carried beside the ids.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class WorkOrderDto
    {
        public int WorkOrderId { get; set; }
        public int CompanyId { get; set; }
        public string PartyType { get; set; }
        public int PartyId { get; set; }
        public int SiteId { get; set; }
        /// <summary>
        /// WorkOrderTypeId is a string here, while WorkOrderGoodsAndMachineryDto and
        /// WorkOrderServiceDetailDto use an int field of the same name, so copying it between them
        /// needs a conversion.
        /// </summary>
        public string WorkOrderTypeId { get; set; }
        public string WorkOrderNo { get; set; }
        public string? TemporaryWorkOrderNo { get; set; }
        public string WorkOrderDateString { get; set; }
        public string WorkOrderFromDateString { get; set; }
        public string WorkOrderToDateString { get; set; }
        /// <summary>
        /// RemainingDaysToExpire is nullable, so null means no value is known, apart from 0.
        /// </summary>
        public int? RemainingDaysToExpire { get; set; }
        public decimal? TotalValue { get; set; }
        public string? LicenseNo { get; set; }
        /// <summary>
        /// Licence dates appear both as nullable DateTime and as separate strings, and nothing here
        /// keeps the two forms equal.
        /// </summary>
        public DateTime? LicenseExpiryDate { get; set; }
        public DateTime? LicenseApplicableFrom { get; set; }
        public string? LicenseUploadUrl { get; set; }
        public string? WorkOrderTypeName { get; set; }
        public string? SiteName { get; set; }
        public string? PartyName { get; set; }
        public string? CompanyName { get; set; }
        public string? LicenseExpiryDateString { get; set; }
        public string? LicenseApplicableFromString { get; set; }
    }
}
