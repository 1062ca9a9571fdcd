/*
 * Sign-up payload with username, password as text, contact details, name, role, birth date and
 * profile picture URL. Every field is optional.
 */
namespace TordaVan.Api.Models
{
    public class UserRegistrationModel
    {
        public string? UserName { get; set; }
        public string? Password { get; set; }
        public string? Email { get; set; }
        public string? PhoneNumber { get; set; }
        public string? Name { get; set; }
        public string? Role { get; set; }
        public DateTime? DOB { get; set; }
        public string? ProfilePic_Url { get; set; }
    }
}
