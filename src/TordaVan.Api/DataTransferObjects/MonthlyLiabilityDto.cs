/*
 * One site's row in a monthly liability summary: wage bases with employee and employer shares for
 * each heading, the overtime amount and a total, all nullable.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class MonthlyLiabilityDto
    {
        public long? SlNo { get; set; }
        public string? SiteCode { get; set; }
        public string? SiteName { get; set; }
        public decimal? WagesPf { get; set; }
        public decimal? EmployeePf { get; set; }
        public decimal? EmployerPf { get; set; }
        public decimal? EmployerPs { get; set; }
        public decimal? PfCon { get; set; }
        public decimal? WagesEsi { get; set; }

        public decimal? OtAmount { get; set; }
        public decimal? EmployeeEsi { get; set; }
        public decimal? EmployerEsi { get; set; }
        public decimal? EsiCon { get; set; }
        public decimal? WagesPTax { get; set; }
        public decimal? PTax { get; set; }
        public decimal? EmployeeLwf { get; set; }
        public decimal? EmployerLwf { get; set; }
        public decimal? Lwf { get; set; }
        /// <summary>
        /// Held as its own value; this class does not sum the other fields into it, so it may be
        /// null even when the parts are set.
        /// </summary>
        public decimal? TotalLiabilities { get; set; }
        public string? CompanyName { get; set; }
    }
}
