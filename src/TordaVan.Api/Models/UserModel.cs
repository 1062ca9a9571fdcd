/*
 * One user with contact details, company, an active flag, and roles listed in a single RoleIds
 * string.
 */
namespace TordaVan.Api.Models
{
    public class UserModel
    {
        public int UserId { get; set; }
        public string UserName { get; set; }
        public string EmailId { get; set; }
        public string PhoneNumber { get; set; }
        public int CompanyId { get; set; }
        public string RoleIds { get; set; }
        public bool Active { get; set; }
        /// <summary>
        /// The password is held only as hash and salt bytes, not as text.
        /// </summary>
        public byte[] PasswordHash { get; set; }
        public byte[] PasswordSalt { get; set; }
    }
}
