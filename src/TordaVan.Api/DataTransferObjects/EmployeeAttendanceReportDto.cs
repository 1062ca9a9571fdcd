/*
 * Carries one row of a monthly attendance report. Each row links an employee's attendance record
 * to a company, party, site and work order, and gives the month and year, the day and leave
 * counts, and display names looked up from those ids. It holds data only and does no arithmetic,
 * so values such as AbsentDays are whatever the code that builds the row put there.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class EmployeeAttendanceReportDto
    {
        public int SrlNo { get; set; }
        public int EmployeeId { get; set; }
        public int CompanyId { get; set; }
        public int PartyId { get; set; }
        public int AttendanceId { get; set; }
        public int SiteId { get; set; }        
        public int WorkOrderId { get; set; }
        public bool SalaryProcessed { get; set; }
        public string PayType { get; set; }
        public int AttendanceMonth { get; set; }
        public int AttendanceYear { get; set; }
        /// <summary>
        /// Day counts are decimal rather than int, so fractional values such as 0.5 pass through
        /// without rounding.
        /// </summary>
        public decimal AttendedDays { get; set; }
        public decimal PaidLeaveTaken { get; set; }
        public decimal SpecialLeaveTaken { get; set; }
        public decimal CasualLeaveTaken { get; set; }
        public decimal SickLeaveTaken { get; set; }
        public decimal FestivalLeaveAndHolidayTaken { get; set; }
        public decimal WeeklyOffDays { get; set; }
        public decimal OvertimeHours { get; set; }
        public decimal AttendedDaysOnHoliday { get; set; }
        public decimal AbsentDays { get; set; }
        public string EmployeeCode { get; set; } = null!;
        public string EmployeeName { get; set; } = null!;
        public string SiteName { get; set; } = null!;
        public string WorkOrderNo { get; set; } = null!;
        public string CompanyName { get; set; } = null!;
        public string PartyName { get; set; } = null!;
        public string? DesignationName { get; set; }
        public bool Locked { get; set; }


    }
}
