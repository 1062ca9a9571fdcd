/*
 * Pairs a consumable's id and name with a single LatestRate value for selection.
 */
using System.ComponentModel.DataAnnotations;

namespace TordaVan.Api.Models
{
    public class ConsumableDropdownModel
    {
        public int ConsumableId { get; set; }

        public string ConsumableName { get; set; }

        public decimal LatestRate { get; set; }
    }
}
