/*
 * Sales order header with no behaviour. It gives supplier, consignee and buyer references by id
 * with their names, along with order terms, GST settings and amounts.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class SalesOrderDto
    {
        public int SalesOrderId { get; set; }
        public int SupplierId { get; set; }
        public int ConsigneePartyId { get; set; }
        public int ConsigneeSiteId { get; set; }
        public int BuyerPartyId { get; set; }
        public int BuyerSiteId { get; set; }
        public string CustomerOrderNo { get; set; }
        /// <summary>
        /// A string, not a DateTime, so nothing here checks its format.
        /// </summary>
        public string CustomerDate { get; set; }
        public string PaymentModeAndTerms { get; set; }
        public string DeliveryTerms { get; set; }
        public string ReferenceOrQuotationNo { get; set; }
        public string DespatchThrough { get; set; }
        public int DestinationId { get; set; }
        /// <summary>
        /// Not linked to the percentage or amount fields below; those read 0 when unset, whatever
        /// this flag says.
        /// </summary>
        public bool GstApplicable { get; set; }
        public decimal CgstPercentage { get; set; }
        public decimal IgstPercentage { get; set; }
        public decimal SgstPercentage { get; set; }
        public decimal TotalOrderValue { get; set; }
        public decimal CgstAmount { get; set; }
        public decimal IgstAmount { get; set; }
        public decimal SgstAmount { get; set; }
        /// <summary>
        /// A plain bool that reads false on a new instance.
        /// </summary>
        public bool OrderClose { get; set; }
        public string SupplierName { get; set; }
        public string ConsigneePartyName { get; set; }
        public string ConsigneeSiteName { get; set; }
        public string BuyerPartyName { get; set; }
        public string BuyerSiteName { get; set; }
        public string DestinationName { get; set; }
    }
}
