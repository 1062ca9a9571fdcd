/*
 * Records equipment handed over at a customer site and its return, naming who gave, received and
 * took it back.
 */
using System.ComponentModel.DataAnnotations;

namespace TordaVan.Api.Models
{
    public class CustomerEquipmentModel
    {
        public int EquipmentId { get; set; }
        public int CompanyId { get; set; }
        public int CustomerId { get; set; }
        public int SiteId { get; set; }
        public string EquipmentName { get; set; }
        /// <summary>
        /// All handover and return fields are nullable; the ids and EquipmentName are not.
        /// </summary>
        public string? HandoverTo { get; set; }
        public string? HandoverFrom { get; set; }
        public DateTime? HandoverDate { get; set; }
        public DateTime? ReturnedDate { get; set; }
        public string? ReturnedTo { get; set; }
        public string? ReturnedBy { get; set; }
        public int? UserId { get; set; }
    }
}
