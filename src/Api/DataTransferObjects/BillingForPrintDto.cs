/*
 * Carries everything a printed bill needs in one flat object: header fields, then the invoice-to,
 * consignee and buyer party blocks, one item line and the footer totals. Each party block is a
 * separate set of properties, so every block is filled on its own with no shared address type. The
 * item fields are single scalar properties rather than a list, so one object holds a single item
 * line next to its own copy of the header and footer values. Nothing is computed or validated
 * here: amounts, words and dates are stored just as the filler supplies them.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class BillingForPrintDto
    {
        // ===========================
        // Header / Invoice Details
        // ===========================
        public int BillingId { get; set; }
        public int CompanyId { get; set; }
        public int CompanySiteId { get; set; }
        public int ConsigneePartyId { get; set; }
        public int ConsigneeSiteId { get; set; }
        /// <summary>
        /// These two ids are int?, so a bill with no work order or delivery note carries null. The
        /// other ids are plain int and read 0 when they are not set.
        /// </summary>
        public int? ConsigneeWorkOrderId { get; set; }
        public int? DeliveryNoteId { get; set; }
        public int BuyerPartyId { get; set; }
        public int BuyerSiteId { get; set; }
        public string? BillingInvoiceNo { get; set; }
        /// <summary>
        /// Every date on this type is a string, so any formatting for print has to happen before
        /// the object is filled; nothing here parses or checks it.
        /// </summary>
        public string? BillingDate { get; set; }
        public string? SuppliersReference { get; set; }
        public string? OtherReference { get; set; }
        public string? DespatchDocumentNo { get; set; }
        public string? DeliveryNoteDate { get; set; }
        public string? DeliveryNoteNo { get; set; }
        public string? TermsOfPayment { get; set; }
        public string? DespatchedThrough { get; set; }
        /// <summary>
        /// The destination is kept both as an id (plain int, 0 if unset) and as DestinationName, so
        /// printing the name needs no further lookup.
        /// </summary>
        public int DestinationId { get; set; }
        public string? TermsOfDelivery { get; set; }
        public string? BuyerOrderNo { get; set; }
        public string? BuyerOrderDate { get; set; }
        public string? DestinationName { get; set; }

        // ===========================
        // Invoice To (Consignee) Company Details
        // ===========================
        public string? InvoiceToCompanySiteName { get; set; }
        public string? InvoiceToAddress1 { get; set; }
        public string? InvoiceToAddress2 { get; set; }
        public string? InvoiceToPostOffice { get; set; }
        public string? InvoiceToPoliceStation { get; set; }
        public string? InvoiceToDistrictName { get; set; }
        public string? InvoiceToCityName { get; set; }
        public string? InvoiceToAreaName { get; set; }
        public string? InvoiceToPincode { get; set; }
        public string? InvoiceToGstiNumber { get; set; }
        public string? InvoiceToStateName { get; set; }
        public string? InvoiceToStateCode { get; set; }
        public string? InvoiceToContactNo1 { get; set; }
        public string? InvoiceToEmailId1 { get; set; }
        public string? InvoiceToCinNumber { get; set; }
        public string? InvoiceToPanNumber { get; set; }
        /// <summary>
        /// Only the invoice-to block has bank fields; the consignee and buyer blocks carry address,
        /// tax and contact fields but no bank details.
        /// </summary>
        public string? InvoiceToBankName { get; set; }
        public string? InvoiceToAccountNo { get; set; }
        public string? InvoiceToBankBranchName { get; set; }
        public string? InvoiceToBankIfsc { get; set; }
        public string? InvoiceToUdyogAadhaarNo { get; set; }

        // ===========================
        // Consignee Site Address
        // ===========================
        public string? Consignee { get; set; }
        /// <summary>
        /// Consignee (the line above) holds the name. The rest of this block uses the same address,
        /// registration and contact fields as the invoice-to block, without the bank fields.
        /// </summary>
        public string? ConsigneeAddress1 { get; set; }
        public string? ConsigneeAddress2 { get; set; }
        public string? ConsigneePostOffice { get; set; }
        public string? ConsigneePoliceStation { get; set; }
        public string? ConsigneeDistrictName { get; set; }
        public string? ConsigneeCityName { get; set; }
        public string? ConsigneeAreaName { get; set; }
        public string? ConsigneePincode { get; set; }
        public string? ConsigneeGstiNumber { get; set; }
        public string? ConsigneeCinNumber { get; set; }
        public string? ConsigneePanNumber { get; set; }
        public string? ConsigneeUdyogAadhaarNo { get; set; }
        public string? ConsigneeContactNo1 { get; set; }
        public string? ConsigneeEmailId1 { get; set; }
        public string? ConsigneeStateName { get; set; }
        public string? ConsigneeStateCode { get; set; }

        // ===========================
        // Buyer Company Details
        // ===========================
        public string? Buyer { get; set; }
        /// <summary>
        /// Buyer holds the name. The block has the same field set as the consignee block, in a
        /// different order.
        /// </summary>
        public string? BuyerAddress1 { get; set; }
        public string? BuyerAddress2 { get; set; }
        public string? BuyerPostOffice { get; set; }
        public string? BuyerPoliceStation { get; set; }
        public string? BuyerDistrictName { get; set; }
        public string? BuyerCityName { get; set; }
        public string? BuyerAreaName { get; set; }
        public string? BuyerPincode { get; set; }
        public string? BuyerGstiNumber { get; set; }
        public string? BuyerCinNumber { get; set; }
        public string? BuyerContactNo1 { get; set; }
        public string? BuyerEmailId1 { get; set; }
        public string? BuyerPanNumber { get; set; }
        public string? BuyerUdyogAadhaarNo { get; set; }
        public string? BuyerStateName { get; set; }
        public string? BuyerStateCode { get; set; }

        // ===========================
        // Items Collection
        // ===========================
        public long SrlNo { get; set; }
        /// <summary>
        /// ServiceTypeId is a plain int, so it reads 0 when unset, while ServiceTypeName is null in
        /// that case.
        /// </summary>
        public int ServiceTypeId { get; set; }
        public string? ServiceTypeName { get; set; }
        public string? ParticularDetail { get; set; }
        /// <summary>
        /// The item amounts are decimal?, so a missing amount stays null. The rate and percentage
        /// fields below are plain decimal, so a missing rate reads 0m: an unset CgstAmount is null,
        /// but an unset CgstPercentage is 0.
        /// </summary>
        public decimal? ParticularAmount { get; set; }
        public decimal? CgstAmount { get; set; }
        public decimal? SgstAmount { get; set; }
        public decimal? IgstAmount { get; set; }
        public decimal? RoundOff { get; set; }
        public decimal? TotalAmount { get; set; }
        public string? HsnSacCode { get; set; }
        public decimal GstRate { get; set; }
        public decimal CgstPercentage { get; set; }
        public decimal SgstPercentage { get; set; }
        public decimal IgstPercentage { get; set; }

        // ===========================
        // Footer
        // ===========================
        public string? OrderValueInWords { get; set; }
        /// <summary>
        /// TotalTaxAmount and TaxableValue are non-nullable and default to 0. Nothing here derives
        /// them from the item amounts, and the two "in words" strings arrive already written out.
        /// </summary>
        public decimal TotalTaxAmount { get; set; }
        public decimal TaxableValue { get; set; }
        public string? TaxAmountInWords { get; set; }

        
    }
}
