/*
 * Billing header shape with no logic. It names a company and company site, a consignee party and
 * site, and a buyer party and site, each by an int id plus a name string. Dates appear twice, as
 * DateTime values and as preformatted strings.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class BillingDto
    {
        public int BillingId { get; set; }
        public int CompanyId { get; set; }
        public int CompanySiteId { get; set; }
        public int ConsigneePartyId { get; set; }
        public int ConsigneeSiteId { get; set; }
        /// <summary>
        /// A nullable id, so a bill can carry no consignee work order; the non-nullable ids read 0
        /// when unset.
        /// </summary>
        public int? ConsigneeWorkOrderId { get; set; }
        public int? DeliveryNoteId { get; set; }
        public int BuyerPartyId { get; set; }
        public int BuyerSiteId { get; set; }
        public string BuyerOrderNo { get; set; } = null!;
        public string BillingInvoiceNo { get; set; } = null!;
        /// <summary>
        /// Non-nullable, so an unset value is DateTime.MinValue rather than null; DeliveryNoteDate
        /// below is nullable and can be absent.
        /// </summary>
        public DateTime BillingDate { get; set; }
        public string SuppliersReference { get; set; } = null!;
        public string OtherReference { get; set; } = null!;
        public string DespatchDocumentNo { get; set; } = null!;
        public DateTime? DeliveryNoteDate { get; set; }
        public string TermsOfPayment { get; set; } = null!;
        public string DespatchedThrough { get; set; } = null!;
        public int DestinationId { get; set; }
        public string TermsOfDelivery { get; set; } = null!;
        public string CompanyName { get; set; } = null!;
        public string CompanySiteName { get; set; } = null!;
        public string ConsigneePartyName { get; set; } = null!;
        public string ConsigneeSiteName { get; set; } = null!;
        public string BuyerPartyName { get; set; } = null!;
        public string BuyerSiteName { get; set; } = null!;
        public string DestinationName { get; set; } = null!;
        public string BillingDateString { get; set; } = null!;
        public string DeliveryNoteDateString { get; set; } = null!;
        public string DeliveryNoteNo { get; set; } = null!;
    }
}
