/*
 * A maintenance visit record for one machine in a given month and year, tied to a checking point,
 * with its status, breakdown notes and display names.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class MachineMaintenanceLogDto
    {
        public int MaintenanceLogId { get; set; }
        public int CompanyId { get; set; }

        public int PartyId { get; set; }

        public int SiteId { get; set; }

        public int? WorkOrderId { get; set; }

        public int MachineTypeId { get; set; }

        public int MachineGroupId { get; set; }

        public int MachineId { get; set; }

        /// <summary>
        /// Month and year are separate nullable ints rather than a date, so no range such as 1 to
        /// 12 is enforced here.
        /// </summary>
        public int? MaintenanceMonth { get; set; }

        public int? MaintenanceYear { get; set; }

        public string? FrequencyOfVisit { get; set; }

        /// <summary>
        /// The checking point id is optional; CheckingPoint and CheckingPointFor carry its text.
        /// </summary>
        public int? CheckingPointId { get; set; }

        public string? Status { get; set; }

        public string? BreakdownDetails { get; set; }

        public int? UserId { get; set; }

        public string? CompanyName { get; set; }

        public string? PartyName { get; set; }

        public string? SiteName { get; set; }

        public string? WorkOrderNo { get; set; }

        public string? MachineTypeName { get; set; }

        public string? MachineGroupName { get; set; }

        public string? MachineName { get; set; }

        public string? UserName { get; set; }

        public string? CheckingPoint { get; set; }

        public string? CheckingPointFor { get; set; }
    }
}
