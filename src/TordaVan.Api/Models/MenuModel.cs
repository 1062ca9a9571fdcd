/*
 * Describes a menu entry with name, icon class, optional parent, URL, display order and active
 * flag, plus an id-and-name pair for selection lists.
 */
namespace TordaVan.Api.Models
{
    public class MenuModel
    {
        public int MenuId { get; set; }
        public string MenuName { get; set; } = null!;
        public string? IconClass { get; set; }
        /// <summary>
        /// Null means no parent; otherwise it holds another entry's MenuId.
        /// </summary>
        public int? ParentMenuId { get; set; }
        public string? MenuUrl { get; set; }
        public int DisplayOrder { get; set; }
        public bool Active { get; set; }
        public int? UserId { get; set; }
    }

    public class MenuDropDownModel
    {
        public int MenuId { get; set; }
        public string MenuName { get; set; } = null!;
    }
}
