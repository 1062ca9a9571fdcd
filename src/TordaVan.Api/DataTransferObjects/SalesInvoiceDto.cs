/*
 * Sales invoice header with GST percentages and amounts as plain decimals. The sale date is a
 * string, not a DateTime, and TotalInvoiceAmount is the only nullable figure, so it can be absent.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class SalesInvoiceDto
    {
        public int SalesInvoiceId { get; set; }
        public string SalesInvoiceNo { get; set; }
        public string SalesDate { get; set; }
        public int SalesOrderId { get; set; }
        public bool GstApplicable { get; set; }
        public decimal CgstPercentage { get; set; }
        public decimal IgstPercentage { get; set; }
        public decimal SgstPercentage { get; set; }
        public decimal TotalOrderValue { get; set; }
        public decimal CgstAmount { get; set; }
        public decimal IgstAmount { get; set; }
        public decimal SgstAmount { get; set; }
        public decimal? TotalInvoiceAmount { get; set; }
        public string CustomerOrderNo { get; set; }
    }
}
