/*
 * A period in which one machine at a site and work order was broken down, with the machine's
 * identifying details.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class MachineBreakdownDto
    {
        public int BreakdownId { get; set; }
        public int SiteId { get; set; }

        public int WorkOrderId { get; set; }

        public int MachineId { get; set; }

        public DateTime BreakdownStartDate { get; set; }

        /// <summary>
        /// Nullable, unlike the start date, so a breakdown can be carried without an end date.
        /// </summary>
        public DateTime? BreakdownEndDate { get; set; }

        public string MachineName { get; set; }

        public string MachineNo { get; set; }

        public string ModelNo { get; set; }

        public string Manufacturer { get; set; }

        public string WorkOrderNo { get; set; }

        public string SiteName { get; set; }
    }
}
