/*
 * Reduces an area to its id and name for selection lists.
 */
using System.ComponentModel.DataAnnotations;

namespace TordaVan.Api.Models
{
    public class AreaDropDownModel
    {

        public int AreaId { get; set; }

        public string AreaName { get; set; }
    }
}
