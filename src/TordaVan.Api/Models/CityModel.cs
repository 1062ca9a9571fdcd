/*
 * Defines a city record placed under a state by StateId, with an optional UserId.
 */
using System.ComponentModel.DataAnnotations;


namespace TordaVan.Api.Models
{
    public class CityModel
    {
        public int CityId { get; set; }

        public int StateId { get; set; }

        public string CityName { get; set; }

        public int? UserId { get; set; }

    }
}
