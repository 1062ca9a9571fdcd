/*
 * Holds an item type's numeric id and its name.
 */
namespace TordaVan.Api.Models
{
    public class ItemTypeModel
    {
        public int ItemTypeId { get; set; }
        public string ItemTypeName { get; set; } = null!;
    }
}
