/*
 * One maintenance log entry for a machine, placed in time by separate month and year integers and
 * tied to a checking point, with status, visit frequency and breakdown details. It also carries
 * ids and display names for party, site, work order, user, machine group, type and machine.
 */
namespace TordaVan.Api.Models
{
    public class MachineMaintenanceLogModel
    {
        public int MaintenanceLogId { get; set; }
        public int CompanyId { get; set; }
        public int PartyId { get; set; }
        public string PartyName { get; set; } = null!;
        public int SiteId { get; set; }
        public string SiteName { get; set; } = null!;
        public int WorkOrderId { get; set; }
        public string WorkOrderNo { get; set; } = null!;
        public int UserId { get; set; }
        public string UserName { get; set; } = null!;
        public int MachineGroupId { get; set; }
        public string MachineGroupName { get; set; } = null!;
        public string MachineGroupDesc { get; set; } = null!;
        public int MachineTypeId { get; set; }
        public string MachineTypeName { get; set; } = null!;
        public int MachineId { get; set; }
        public string MachineNo { get; set; } = null!;
        public string FrequencyOfVisit { get; set; } = null!;
        public string CheckingPoint { get; set; } = null!;
        public string Status { get; set; } = null!;
        /// <summary>
        /// Plain ints with no range check here; an unset value reads 0, which is not a calendar
        /// month.
        /// </summary>
        public int MaintenanceMonth { get; set; }
        public int MaintenanceYear { get; set; }
        /// <summary>
        /// Identifies the checking point by id, while CheckingPoint holds its text.
        /// </summary>
        public int CheckingPointId { get; set; }
        public string BreakdownDetails { get; set; } = null!;
    }
}
