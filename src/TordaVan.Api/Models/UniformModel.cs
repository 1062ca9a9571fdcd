/*
 * One uniform variant under a uniform type, described by gender, size and colour, all optional
 * text.
 */
namespace TordaVan.Api.Models
{
    public class UniformModel
    {
        public int UniformId { get; set; }
        public int UniformTypeId { get; set; }
        public string? Gender { get; set; }
        public string? UniformSize { get; set; }
        public string? UniformColor { get; set; }
        public int? UserId { get; set; }
    }
}
