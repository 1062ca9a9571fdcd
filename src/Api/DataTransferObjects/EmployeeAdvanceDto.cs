/*
 * Holds an employee advance tied to a party, site, work order and employee, with its amount,
 * instalments, deduction timing and display names.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class EmployeeAdvanceDto
    {
        public int EmployeeAdvanceId { get; set; }
        public int PartyId { get; set; }
        public int SiteId { get; set; }
        public int WorkOrderId { get; set; }
        public int EmployeeId { get; set; }
        public decimal AdvanceAmount { get; set; }
        /// <summary>
        /// NoOfInstallments and RemainingAmount are nullable, so an advance can carry no instalment
        /// plan and no remaining balance.
        /// </summary>
        public int? NoOfInstallments { get; set; }
        public string? IssueDateString { get; set; } // used for safe date handling
        public decimal? RemainingAmount { get; set; }
        public string? PurposeOfAdvance { get; set; }
        public string? Remarks { get; set; }
        /// <summary>
        /// The deduction month is a string and the deduction year a plain int (0 when unset), while
        /// the Year field further down is a separate nullable string.
        /// </summary>
        public string? MonthOfDeductions { get; set; }
        public int YearOfDeduction { get; set; }
        public string? PartyName { get; set; }
        public string? SiteName { get; set; }
        public string? WorkOrderNo { get; set; }
        public string? EmployeeName { get; set; }
        public string? Year { get; set; }
        public string? CompanyName { get; set; }
    }
}
