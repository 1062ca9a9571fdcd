/*
 * Stores a checking point's text and what it applies to, keyed by id.
 */
using System.ComponentModel.DataAnnotations;

namespace TordaVan.Api.Models
{
    public class CheckingPointModel
    {
        public int CheckingPointId { get; set; }

        public string CheckingPointFor { get; set; }
        public string CheckingPoint { get; set; }
    }
}
