/*
 * One uniform type's id and optional name, with an optional UserId.
 */
namespace TordaVan.Api.Models
{
    public class UniformTypeModel
    {
        public int UniformTypeId { get; set; }
        public string? UniformTypeName { get; set; }
        public int? UserId { get; set; }
    }
}
