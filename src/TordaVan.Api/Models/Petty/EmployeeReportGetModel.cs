/*
 * Carries the filters for an employee report: a company, an attendance month and year, and state,
 * district, zone and sub-zone ids. All of them are non-nullable ints that default to zero when
 * unset.
 */
namespace TordaVan.Api.Models
{
    public class EmployeeReportGetModel
    {
        public int CompanyId { get; set; }
        public int AttendanceMonth { get; set; }
        public int AttendanceYear { get; set; }

        public int StateId { get; set; }
        public int DistrictId { get; set; }
        public int ZoneId { get; set; }
        public int SubZoneId { get; set; }
    }
}
