/*
 * Gives one employee's availed paid, sick, casual and festival leave for a year as whole-day int
 * counts, with the employee name.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class EmployeeLeaveBalanceDto
    {
        public int Year { get; set; }
        public int EmployeeId { get; set; }
        public int PaidLeaveAvailed { get; set; }
        public int SickLeaveAvailed { get; set; }
        public int CasualLeaveAvailed { get; set; }
        public int FestivalLeaveAvailed { get; set; }
        public string EmployeeName { get; set; }
    }
}
