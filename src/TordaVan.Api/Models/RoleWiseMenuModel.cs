/*
 * Menu access for a role in a company. MenuIds holds the menu ids in one string rather than a
 * list.
 */
namespace TordaVan.Api.Models
{
    public class RoleWiseMenuModel
    {
        public int Id { get; set; }
        public int CompanyId { get; set; }
        public int RoleId { get; set; }
        public string? MenuIds { get; set; }
        public string? MenuName { get; set; }
        public int? UserId { get; set; }
    }
}
