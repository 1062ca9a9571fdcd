/*
 * One machine log sheet entry: a machine's operating hours, operator, status, remarks and handover
 * for a log date and start and end time. Beside the company id it carries both the ids and the
 * display names of party, site, work order, user, machine group, type and machine, plus an area
 * name. No value here is derived from another.
 */
using System;

namespace TordaVan.Api.Models
{
    public class MachineLogSheetModel
    {
        public int LogId { get; set; }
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
        /// <summary>
        /// Decimal, so fractional hours are kept exactly; it is not computed from MachineStartTime
        /// and MachineEndTime (08:00 to 10:30 would be 2.5 only if the caller sets it).
        /// </summary>
        public decimal OperatingHours { get; set; }
        public string OperatedBy { get; set; } = null!;
        public string Status { get; set; } = null!;
        public string Remarks { get; set; } = null!;
        public string HandedOverTo { get; set; } = null!;
        /// <summary>
        /// LogDate and both machine times are non-nullable DateTime values, reading
        /// DateTime.MinValue when not supplied.
        /// </summary>
        public DateTime LogDate { get; set; }
        public DateTime MachineStartTime { get; set; }
        public DateTime MachineEndTime { get; set; }
        public string AreaName { get; set; } = null!;
    }
}
