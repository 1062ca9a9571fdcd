namespace TordaVan.Api.Models
{
    /// <summary>
    /// Id and customer order number pair for listing sales orders.
    /// </summary>
    public class SalesOrderDropDownModel
    {
        public int SalesOrderId { get; set; }
        public string CustomerOrderNo { get; set; }
    }
}
