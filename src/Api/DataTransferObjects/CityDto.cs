/*
 * Carries a city's id and name together with the ids and names of its state and country.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class CityDto
    {
        public int CityId { get; set; }

        public int StateId { get; set; }

        public string? CityName { get; set; }

        public string? StateName { get; set; }

        public int CountryId { get; set; }

        public string? CountryName { get; set; }
    }
}
