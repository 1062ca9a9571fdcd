/*
 * One attendance row per employee and date, with no behaviour. It holds company, party, site, work
 * order and employee ids with their names, plus approval and verification state.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class MusterRollReportDto
    {
        public int MusterRollId { get; set; }
        public int CompanyId { get; set; }
        public int PartyId { get; set; }
        public int SiteId { get; set; }
        public int WorkOrderId { get; set; }
        public int EmployeeId { get; set; }
        public string AttendanceStatus { get; set; } = null!;
        public decimal? OvertimeHours { get; set; }
        public DateTime AttendanceDate { get; set; }
        public int? UserId { get; set; }
        /// <summary>
        /// A bool? has three states: true, false, or null when no value was set.
        /// </summary>
        public bool? Approved { get; set; }
        public int? ApprovedBy { get; set; }
        /// <summary>
        /// Approval and verification times also appear as strings in ApprovedDateString and
        /// VerifiedDateString, and nothing here keeps the two forms in step.
        /// </summary>
        public DateTime? ApprovedDate { get; set; }
        public string CompanyName { get; set; } = null!;
        public string PartyName { get; set; } = null!;
        public string SiteName { get; set; } = null!;
        public string WorkOrderNo { get; set; } = null!;
        public string EmployeeName { get; set; } = null!;
        public bool? Verified { get; set; }
        public int? VerifiedBy { get; set; }
        public decimal? NoOfDaysOnHoliday { get; set; }
        public string Remarks { get; set; } = null!;
        public string AttendanceDateString { get; set; } = null!;
        public string ApprovedDateString { get; set; } = null!;
        public string VerifiedDateString { get; set; } = null!;
    }
}
