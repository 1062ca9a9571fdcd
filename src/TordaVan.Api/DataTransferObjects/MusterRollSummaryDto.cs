/*
 * Per-employee totals with no logic. Day counts are decimals, so fractional counts such as 0.5
 * fit, and every value here is non-nullable, so an unset total reads 0.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class MusterRollSummaryDto
    {
        public int EmployeeId { get; set; }
        public string EmployeeName { get; set; } = null!;
        public decimal AttendedDays { get; set; }
        public decimal PaidLeaveTaken { get; set; }
        public decimal FestivalLeaveAndHolidayTaken { get; set; }
        public decimal WeeklyOffDays { get; set; }
        public decimal OvertimeHours { get; set; }
        public bool Verified { get; set; }
        public decimal AttendedDaysOnHoliday { get; set; }
        public decimal AbsentDays { get; set; }
    }
}
