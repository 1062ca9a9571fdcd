/*
 * Reduces a city to its id and name for selection lists.
 */
using System.ComponentModel.DataAnnotations;

namespace TordaVan.Api.Models
{
    public class CityDropDownModel
    {

        public int CityId { get; set; }

        public string CityName { get; set; }
    }
}
