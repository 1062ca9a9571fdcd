/*
 * Marks a machine breakdown at a site and work order, with a required start date and a nullable
 * end date.
 */
using System;

namespace TordaVan.Api.Models
{
    public class MachineBreakdownModel
    {
        public int BreakdownId { get; set; }
        public int SiteId { get; set; }
        public int WorkOrderId { get; set; }
        public int MachineId { get; set; }
        public DateTime BreakdownStartDate { get; set; }
        public DateTime? BreakdownEndDate { get; set; }
    }
}
