/*
 * Defines a division by id and name, linked to a nature of work.
 */
using System.ComponentModel.DataAnnotations;

namespace TordaVan.Api.Models
{
    public class DivisionModel
    {
        public int DivisionId { get; set; }

        public int NatureOfWorkId { get; set; }

        public string DivisionName { get; set; }
        
    }
}
