/*
 * A numbered leave list row: employee code and name with nullable earning and leave amounts.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class LeaveListDto
    {
        public long SrlNo { get; set; }
        public string EmployeeCode { get; set; }
        public string EmployeeName { get; set; }
        public decimal? TotalEarning { get; set; }
        public decimal? LeaveAmount { get; set; }
    }
}
