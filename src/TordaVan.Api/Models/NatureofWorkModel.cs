/*
 * Holds one nature of work name with its id.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TordaVan.Api.Models
{
    public class NatureofWorkModel
    {
        /// <summary>
        /// Marks the id as primary key with a database-assigned identity value, so new entries
        /// leave it 0.
        /// </summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public int NatureOfWorkId { get; set; }
        public string NatureOfWork { get; set; } = null!;
        public int? UserId { get; set; }
    }
}
