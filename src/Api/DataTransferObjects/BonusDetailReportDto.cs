/*
 * Holds one employee's bonus line for a month and year, with days, rates and amount, plus company
 * and site names for the report header.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class BonusDetailReportDto
    {
        //Employee Details
        public int SrlNo { get; set; }
        public int EmployeeId { get; set; }
        public string? EmployeeCode { get; set; }
        public string? EmployeeName { get; set; }
        public int BonusMonth { get; set; }
        public int BonusYear { get; set; }
        /// <summary>
        /// The day counts are decimal, so part days such as 12.5 fit. The rates and the amount are
        /// decimal?, so they can stay null when no bonus was worked out.
        /// </summary>
        public decimal TotalDaysInMonth { get; set; }
        public decimal AttendedDays { get; set; }

        public decimal? BonusRate { get; set; }
        public decimal? BasicRate { get; set; }
        public decimal? BonusAmount { get; set; }

        public string? CompanyName { get; set; }
        public string? SiteName { get; set; }

    }
}
