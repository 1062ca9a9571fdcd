/*
 * A spare part choice for a dropdown, with its unit. Mrp is nullable while PurchaseRate is
 * required.
 */
namespace TordaVan.Api.Models
{
    public class SparePartsModelForDdl
    {
        public int SparePartsId { get; set; }
        public string SparePartsName { get; set; }
        public decimal? Mrp { get; set; }
        public decimal PurchaseRate { get; set; }
        public int UnitId { get; set; }
        public string UnitName { get; set; }
    }
}
