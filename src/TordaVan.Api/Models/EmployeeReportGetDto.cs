/*
 * Report filters as plain ints: company, attendance month and year, state, zone and sub-zone, each
 * 0 when unset.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class EmployeeReportGetDto
    {
        public int CompanyId { get; set; }
        public int AttendanceMonth { get; set; }
        public int AttendanceYear { get; set; }
        public int StateId { get; set; }
        public int ZoneId { get; set; }
        public int SubZoneId { get; set; }
    }
}
