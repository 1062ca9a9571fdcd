/*
 * One log sheet entry for a machine on a date: start and end times, operating hours, who ran it
 * and who took it over, plus display names and string copies of the dates.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class MachineLogSheetDto
    {
        public int LogId { get; set; }

        public int CompanyId { get; set; }

        public int PartyId { get; set; }

        public int SiteId { get; set; }

        public string? AreaName { get; set; }

        public int? WorkOrderId { get; set; }

        public int MachineTypeId { get; set; }

        public int MachineGroupId { get; set; }

        public int MachineId { get; set; }

        public DateTime LogDate { get; set; }

        public DateTime MachineStartTime { get; set; }

        /// <summary>
        /// End time and OperatingHours are nullable, so an entry can be carried without them; the
        /// class does not compute hours from the two times.
        /// </summary>
        public DateTime? MachineEndTime { get; set; }

        public decimal? OperatingHours { get; set; }

        /// <summary>
        /// Set to null! only to satisfy the compiler, so it is null until given a value.
        /// </summary>
        public string OperatedBy { get; set; } = null!;

        public string? Status { get; set; }

        public string? Remarks { get; set; }

        public string? HandedOverTo { get; set; }

        public int? UserId { get; set; }

        public string? CompanyName { get; set; }

        public string? PartyName { get; set; }

        public string? SiteName { get; set; }

        public string? WorkOrderNo { get; set; }

        public string? MachineGroupName { get; set; }

        public string? MachineTypeName { get; set; }

        public string? MachineName { get; set; }

        public string? UserName { get; set; }

        public string? LogDateString { get; set; }

        public string? MachineStartTimeString { get; set; }

        public string? MachineEndTimeString { get; set; }
    }
}
