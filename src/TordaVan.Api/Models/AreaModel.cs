/*
 * Defines an area record placed under a state and a city by their ids.
 */
using System.ComponentModel.DataAnnotations;

namespace TordaVan.Api.Models
{
    public class AreaModel
    {

        public int AreaId { get; set; }
        public int StateId { get; set; }
        public int CityId { get; set; }
        public string AreaName { get; set; }
        public int? UserId { get; set; }

    }
}
