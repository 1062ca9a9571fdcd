/*
 * Defines a district under a state and country by id, with the state name as optional text.
 */
using System.ComponentModel.DataAnnotations;

namespace TordaVan.Api.Models
{
    public class DistrictModel
    {
        public int DistrictId { get; set; }
        public string DistrictName { get; set; }
        public int StateId { get; set; }
        public string? StateName { get; set; }
        public int CountryId { get; set; }
        public int? UserId { get; set; } 
    }
}
