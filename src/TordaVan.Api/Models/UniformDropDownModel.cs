/*
 * Uniform id and name pair for a dropdown list.
 */
namespace TordaVan.Api.Models
{
    public class UniformDropDownModel
    {
        public int UniformId { get; set; }
        public string? UniformName { get; set; }
    }
}
