/*
 * Carries a user's sign-in name and password as non-nullable strings plus optional profile
 * details: email, phone, name, role, birth date and picture URL.
 */
using System;


namespace TordaVan.Api.Models
{
    public class LoginModel
    {
        public int Id { get; set; }

        public string UserName { get; set; } = null!;

        public string Password { get; set; } = null!;

        public string? Email { get; set; }

        public string? PhoneNo { get; set; }

        public string? Name { get; set; }

        public string? Role { get; set; }

        public DateTime? DOB { get; set; }

        public string? ProfilePicUrl { get; set; }
    }
}
