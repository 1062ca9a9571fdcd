/*
 * Id, name and price of a spare part for a dropdown.
 */
namespace TordaVan.Api.Models
{
    public class SparePartsDropdownModel
    {
        public int SparePartId { get; set; }
        public string SparePartName { get; set; }
        public decimal Price { get; set; }
    }
}
