/*
 * Report row whose reference fields are all nullable. SlNo is a long, so row numbers beyond the
 * int limit of 2,147,483,647 still fit.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class PTaxReportDto
    {
        public long SlNo { get; set; }
        public string? EmployeeCode { get; set; }
        public string? EmployeeName { get; set; }
        public string? CompanyName { get; set; }
        public string? SiteName { get; set; }
        public decimal? TotalEarning { get; set; }
        public decimal? ProfessionalTaxAmount { get; set; }
    }
}
