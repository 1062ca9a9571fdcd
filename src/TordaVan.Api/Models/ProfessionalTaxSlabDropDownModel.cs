/*
 * Id and label pair for one professional tax slab, shaped for a dropdown.
 */
namespace TordaVan.Api.Models
{
    public class ProfessionalTaxSlabDropDownModel
    {
        public int PtaxSlabId { get; set; }
        public string? PtaxSlab { get; set; }
    }
}
