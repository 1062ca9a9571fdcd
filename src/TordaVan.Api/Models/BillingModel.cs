/*
 * Carries a billing header that ties a company site, a consignee party and site, and a buyer party
 * and site to one invoice, with reference, despatch and delivery terms.
 */
using System.ComponentModel.DataAnnotations;

namespace TordaVan.Api.Models
{
    public class BillingModel
    {
        public int BillingId { get; set; }
        public int CompanyId { get; set; }
        public int CompanySiteId { get; set; }
        public int ConsigneePartyId { get; set; }
        public int ConsigneeSiteId { get; set; }
        /// <summary>
        /// The work order and delivery note links are optional and stay null when the bill is not
        /// tied to one.
        /// </summary>
        public int? ConsigneeWorkOrderId { get; set; }
        public int? DeliveryNoteId { get; set; }
        public int BuyerPartyId { get; set; }
        public int BuyerSiteId { get; set; }
        /// <summary>
        /// null! only silences the nullable warning; the property still holds null until a value is
        /// assigned.
        /// </summary>
        public string BillingInvoiceNo { get; set; } = null!;
        public DateTime BillingDate { get; set; }
        public string SuppliersReference { get; set; } = null!;
        public string OtherReference { get; set; } = null!;
        public string DespatchDocumentNo { get; set; } = null!;
        public DateTime? DeliveryNoteDate { get; set; }
        public string TermsOfPayment { get; set; } = null!;
        public string DespatchedThrough { get; set; } = null!;
        public int DestinationId { get; set; }
       
        public string TermsOfDelivery { get; set; } = null!;
        /// <summary>
        /// Nullable address, Gsti and name text carried alongside the ids above.
        /// </summary>
        public string? RegisteredAddressCompanySite { get; set; }
        public string? GstiNumberCompanySite { get; set; }
        public string? RegisteredAddresConsigneeSite { get; set; }
        public string? GstiNumberConsigneeSite { get; set; }
        public string? RegisteredAddressBuyerSite { get; set; }
        public string? GstiNumberBuyerSite { get; set; }
        public string? DestinationName { get; set; }
    }
}
