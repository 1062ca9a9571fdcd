/*
 * Reduces a division to its id and name for selection lists.
 */
using System.ComponentModel.DataAnnotations;
namespace TordaVan.Api.Models
{
    public class DivisionDropdownModel
    {
        public int DivisionId { get; set; }

        public string DivisionName { get; set; }

    }
}
