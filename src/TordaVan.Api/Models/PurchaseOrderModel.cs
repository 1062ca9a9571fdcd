/*
 * One purchase order header. It records who is invoiced and where goods are dispatched, the
 * supplier, terms and references, and GST data for CGST, SGST and IGST as percentages and amounts,
 * along with the GST numbers and registered addresses of each party.
 */
namespace TordaVan.Api.Models
{
    public class PurchaseOrderModel
    {
        public int PurchaseId { get; set; }
        public int InvoiceToCompanyId { get; set; }
        public int InvoiceToSiteId { get; set; }
        public int DispatchToPartyId { get; set; }
        public int DispatchToSiteId { get; set; }
        public int SupplierId { get; set; }
        public string PurchaseOrderNo { get; set; }
        public DateTime PurchaseOrderDate { get; set; }
        public string PaymentModeAndTerms { get; set; }
        public string DeliveryTerms { get; set; }
        public string ReferenceOrQuotationNo { get; set; }
        public string DespatchThrough { get; set; }
        public int DestinationId { get; set; }
        /// <summary>
        /// GstApplicable and IgstApplicable are separate flags. All three tax percentages and
        /// amounts are non-nullable decimals, so an unused tax reads as zero rather than null.
        /// </summary>
        public bool GstApplicable { get; set; }
        public decimal CgstPercentage { get; set; }
        public decimal IgstPercentage { get; set; }
        public decimal SgstPercentage { get; set; }
        /// <summary>
        /// TotalOrderValue and the three tax amounts are stored values. Nothing in this class
        /// derives them from the percentages, so whoever sets them must keep them in step.
        /// </summary>
        public decimal TotalOrderValue { get; set; }
        public decimal CgstAmount { get; set; }
        public decimal IgstAmount { get; set; }
        public decimal SgstAmount { get; set; }
        public bool OrderClose { get; set; }
        public string GstiNumberCompanySite { get; set; }
        public string GstiNumberPartySite { get; set; }
        public string GstiNumberSupplier { get; set; }
        public string RegisteredAddresPartySite { get; set; }
        public string RegisteredAddressCompanySite { get; set; }
        public string RegisteredAddressSupplier { get; set; }
        public string DestinationName { get; set; }
        /// <summary>
        /// RateOfDuty is the only nullable amount on the order.
        /// </summary>
        public decimal? RateOfDuty { get; set; }
        public bool IgstApplicable { get; set; }
        public int UserId { get; set; }
    }
}
