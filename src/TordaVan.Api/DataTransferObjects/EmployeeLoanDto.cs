/*
 * Describes an employee loan tied to a party, site and work order: amount, start date, installment
 * count, interest rate, approval status and approval details, with display names.
 */
using System;

namespace TordaVan.Api.DataTransferObjects
{
    public class EmployeeLoanDto
    {
        public int EmployeeLoanId { get; set; }
        public int PartyId { get; set; }
        public int SiteId { get; set; }
        public int WorkOrderId { get; set; }
        public int EmployeeId { get; set; }
        public decimal LoanAmount { get; set; }
        public DateTime LoanStartDate { get; set; }
        public int NoOfInstallments { get; set; }
        public decimal RateOfInterest { get; set; }
        public string ApprovedStatus { get; set; } = null!;
        /// <summary>
        /// LoanApprovedBy is the approver's int id, while ApprovedBy is a separate display string;
        /// neither is derived from the other.
        /// </summary>
        public int? LoanApprovedBy { get;set; }
        public DateTime? LoanApplyDate { get; set; } 
        public DateTime? LoanApprovedDate { get; set; }
        public string EmployeeName { get; set; }
        public string? ApprovedBy { get; set; }
        public string PartyName { get; set; } = null!;
        public string SiteName { get; set; } = null!;
        public string WorkOrderNo { get; set; } = null!;
    }
}
