/*
 * One supervisor visit time for an employee. Both allowances are held as strings, not numbers.
 */
namespace TordaVan.Api.Models
{
    public class SupervisorAttendanceModel
    {
        public int EmployeeId { get; set; }
        public DateTime VisitTime { get; set; }
        public string TravelAllowance { get; set; } = null!;
        public string MiscellaneousAllowance { get; set; } = null!;
    }
}
