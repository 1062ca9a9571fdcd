/*
 * Holds one row of a user list, with contact fields, company, role ids, role text and an active
 * flag.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class UserListDto
    {
        public int UserId { get; set; }
        public string? EmailId { get; set; }
        public string? UserName { get; set; }
        public string? PhoneNumber { get; set; }
        public int CompanyId { get; set; }
        public string? RoleIds { get; set; }
        /// <summary>
        /// Active is a plain bool, so a row built without it reads as inactive.
        /// </summary>
        public bool Active { get; set; }
        public string? CompanyName { get; set; }
        public string? Role { get; set; }
    }
}
