/*
 * Id and order number pair for listing purchase orders in a dropdown.
 */
namespace TordaVan.Api.Models
{
    public class PurchaseOrderDropDownModel
    {
        public int PurchaseId { get; set; }
        public string PurchaseOrderNo { get; set; }
    }
}
