/*
 * Counts the paid, sick, casual and festival leave an employee has availed in one year, as
 * whole-number ints that default to zero.
 */
namespace TordaVan.Api.Models
{
    public class EmployeeLeaveBalanceModel
    {
        public int Year { get; set; }
        public int EmployeeId { get; set; }
        public int PaidLeaveAvailed { get; set; }
        public int SickLeaveAvailed { get; set; }
        public int CasualLeaveAvailed { get; set; }
        public int FestivalLeaveAvailed { get; set; }
    }
}
