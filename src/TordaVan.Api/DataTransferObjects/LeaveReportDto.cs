/*
 * One leave report row for an employee over a period given as two date strings, with counts of
 * each leave kind taken.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class LeaveReportDto
    {
        public int SrlNo { get; set; }

        public string EmployeeCode { get; set; }

        public string EmployeeName { get; set; }

        public string CompanyName { get; set; }

        public string SiteName { get; set; }

        /// <summary>
        /// Decimals, so part days such as 0.5 fit; these four are non-nullable, while EsiDays and
        /// SuspendDays may be null.
        /// </summary>
        public decimal PaidLeaveTaken { get; set; }

        public decimal SpecialLeaveTaken { get; set; }

        public decimal CasualLeaveTaken { get; set; }

        public decimal SickLeaveTaken { get; set; }

        public decimal? EsiDays { get; set; }

        public decimal? SuspendDays { get; set; }
        public string FromDateString { get; set; }
        public string ToDateString { get; set; }
    }
}
