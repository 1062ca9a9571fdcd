/*
 * Purchase order header widened with three address blocks for invoice output: the company, the
 * despatch-to party and the invoice-to party. Each block has a name, address lines, post office,
 * police station, district, city, area, pincode and GST number, all as strings. It holds only
 * data.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class PurchaseOrderSelectForInvoiceDto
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
        /// GstApplicable is independent of the three nullable percentages below; nothing here
        /// clears or checks them when it is false.
        /// </summary>
        public bool GstApplicable { get; set; }
        /// <summary>
        /// The percentages are decimal? and may be null, but the three amounts are plain decimals
        /// that read 0 when unset.
        /// </summary>
        public decimal? CgstPercentage { get; set; }
        public decimal? IgstPercentage { get; set; }
        public decimal? SgstPercentage { get; set; }
        /// <summary>
        /// Stored as given. No code here adds the CGST, SGST and IGST amounts to it or derives
        /// those amounts from the percentages.
        /// </summary>
        public decimal TotalOrderValue { get; set; }
        public decimal CgstAmount { get; set; }
        public decimal IgstAmount { get; set; }
        public decimal SgstAmount { get; set; }
        /// <summary>
        /// A plain bool, so an unset order reads false.
        /// </summary>
        public bool OrderClose { get; set; }
        public string Company { get; set; }
        public string CompanyAddress1 { get; set; }
        public string CompanyAddress2 { get; set; }
        public string CompanyPostOffice { get; set; }
        public string CompanyPoliceStation { get; set; }
        public string CompanyDistrictName { get; set; }
        public string CompanyCityName { get; set; }
        public string CompanyAreaName { get; set; }
        public string CompanyPincode { get; set; }
        public string CompanyGstiNumber { get; set; }
        /// <summary>
        /// The despatch-to block matches the company block field for field, and the invoice-to
        /// block below does the same.
        /// </summary>
        public string DespatchTo { get; set; }
        public string DespatchToAddress1 { get; set; }
        public string DespatchToAddress2 { get; set; }
        public string DespatchToPostOffice { get; set; }
        public string DespatchToPoliceStation { get; set; }
        public string DespatchToDistrictName { get; set; }
        public string DespatchToCityName { get; set; }
        public string DespatchToAreaName { get; set; }
        public string DespatchToPincode { get; set; }
        public string DespatchToGstiNumber { get; set; }
        public string InvoiceTo { get; set; }
        public string InvoiceToAddress1 { get; set; }
        public string InvoiceToAddress2 { get; set; }
        public string InvoiceToPostOffice { get; set; }
        public string InvoiceToPoliceStation { get; set; }
        public string InvoiceToDistrictName { get; set; }
        public string InvoiceToCityName { get; set; }
        public string InvoiceToAreaName { get; set; }
        public string InvoiceToPincode { get; set; }
        public string InvoiceToGstiNumber { get; set; }
    }
}
