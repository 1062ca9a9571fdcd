/*
 * Two nullable strings: menu ids held as a single text value, and a menu name.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class RoleCompanyWiseMenuDto
    {
        public string? MenuIds { get; set; }
        public string? MenuName { get; set; }
    }
}
