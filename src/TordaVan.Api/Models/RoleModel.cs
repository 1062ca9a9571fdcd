/*
 * A role's id and name, with an optional UserId.
 */
namespace TordaVan.Api.Models
{
    public class RoleModel
    {
        public int RoleId { get; set; }
        public string? RoleName { get; set; }
        public int? UserId { get; set; }
    }
}
