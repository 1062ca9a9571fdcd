/*
 * Ties a role and a company to menu ids held in one string, with role, menu and company names
 * alongside.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class RoleWiseMenuDto
    {
        public int Id { get; set; }
        public int CompanyId { get; set; }
        public int RoleId { get; set; }
        public string? MenuIds { get; set; }
        public string? RoleName { get; set; }
        public string? MenuName { get; set; }
        public string? CompanyName { get; set; }
    }
}
