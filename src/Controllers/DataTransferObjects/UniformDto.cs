/*
 * Describes one uniform item by type, gender, size and colour, with the type name carried beside
 * its id.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class UniformDto
    {
        public int UniformId { get; set; }
        public int UniformTypeId { get; set; }
        public string? Gender { get; set; }
        public string? UniformSize { get; set; }
        public string? UniformColor { get; set; }
        public string? UniformTypeName { get; set; }

    }
}
