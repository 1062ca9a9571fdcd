/*
 * Flat record of an area with its state, city and country, each given as an int id beside a name
 * string; it has no behaviour.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class AreaDto
    {
        public int AreaId { get; set; }
        public int StateId { get; set; }
        public int CityId { get; set; }
        public string AreaName { get; set; } = null!;
        public string StateName { get; set; } = null!;
        public string CityName { get; set; } = null!;
        public int CountryId { get; set; }
        public string CountryName { get; set; } = null!;
    }
}
