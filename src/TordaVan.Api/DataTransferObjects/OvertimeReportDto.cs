/*
 * One overtime report row with no behaviour. SrlNo is a plain int set by the producer, and the
 * report's company, site and date range repeat as strings on every row.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class OvertimeReportDto
    {
        public int SrlNo { get; set; }
        public string EmployeeCode { get; set; } = null!;
        public string EmployeeName { get; set; } = null!;
        public decimal? OvertimeHours { get; set; }
        public decimal? OverTimeAmount { get; set; }
        public decimal? EsiAmount { get; set; }
        public decimal? NetOtAmount { get; set; }
        public string CompanyName { get; set; } = null!;
        public string SiteName { get; set; } = null!;
        public string FromDateString { get; set; } = null!;
        public string ToDateString { get; set; } = null!;
    }
}
