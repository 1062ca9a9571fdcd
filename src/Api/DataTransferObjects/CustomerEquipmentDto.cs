/*
 * Records equipment handed over at a customer site: who gave it, who took it, when, and the return
 * details, with dates kept as strings.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class CustomerEquipmentDto
    {
        public int EquipmentId { get; set; }
        public int CompanyId { get; set; }
        public int CustomerId { get; set; }
        public int SiteId { get; set; }

        public string? EquipmentName { get; set; }
        public string? HandoverTo { get; set; }
        public string? HandoverFrom { get; set; }

        // display values
        public string? HandoverDateString { get; set; }

        // returned info
        public string? ReturnedDateString { get; set; }
        /// <summary>
        /// All the return fields are nullable, so an item that has not come back can leave
        /// ReturnedDateString, ReturnedTo and ReturnedBy null.
        /// </summary>
        public string? ReturnedTo { get; set; }
        public string? ReturnedBy { get; set; }

        public string? CompanyName { get; set; }
        public string? CustomerName { get; set; }
        public string? SiteName { get; set; }
    }
}
