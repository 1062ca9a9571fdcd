/*
 * Holds a district's id and name with its state id and name, plus the country name for display.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class DistrictDto
    {
        public int DistrictId { get; set; }

        public string? DistrictName { get; set; }

        public int StateId { get; set; }

        public string? StateName { get; set; }
        public string? CountryName { get; set; }
    }
}
