/*
 * Carries user account data and mail fields in UserDto, and the two fields of a login form in
 * LoginViewModel, whose attributes drive model validation.
 */
using System.ComponentModel.DataAnnotations;

namespace TordaVan.Api.DataTransferObjects
{
    public class UserDto
    {
        public int UserId { get; set; }
        public string? EmailId { get; set; }
        public string? UserName { get; set; }
        /// <summary>
        /// Password travels as a plain string in this type.
        /// </summary>
        public string? Password { get; set; }
        public int CompanyId { get; set; }
        public string? RoleIds { get; set; }
        public string? PhoneNumber { get; set; }
        public string? EmailTo { get; set; }
        public string? Subject { get; set; }
        public string? Body { get; set; }
        public int? CreatedUserId { get; set; }
    }

    public class LoginViewModel
    {
        /// <summary>
        /// Required makes model validation fail when UserName is null, empty or only whitespace.
        /// </summary>
        [Required]
        public string UserName { get; set; }

        /// <summary>
        /// DataType.Password is a hint for how the field is shown and adds no validation rule of
        /// its own.
        /// </summary>
        [Required]
        [DataType(DataType.Password)]
        public string Password { get; set; }
    }
}
