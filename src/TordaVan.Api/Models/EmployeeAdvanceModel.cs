/*
 * Describes an advance given to an employee at a party, site and work order, with the amount,
 * instalment count, issue date and deduction period.
 */
using System.ComponentModel.DataAnnotations;

namespace TordaVan.Api.Models
{
    public class EmployeeAdvanceModel
    {
        public int EmployeeAdvanceId { get; set; }
        public int PartyId { get; set; }
        public int SiteId { get; set; }
        public int WorkOrderId { get; set; }
        public int EmployeeId { get; set; }
            public decimal AdvanceAmount { get; set; }
            public int? NoOfInstallments { get; set; }

            public DateTime IssueDate { get; set; }
            /// <summary>
            /// Stored as given; nothing here subtracts repayments from AdvanceAmount to produce it.
            /// </summary>
            public decimal? RemainingAmount { get; set; }
            public string? PurposeOfAdvance { get; set; }
            public string? Remarks { get; set; }
            public string? MonthOfDeductions { get; set; }
            public int YearOfDeduction { get; set; }
        public int? UserId { get; set; }
    }
}
