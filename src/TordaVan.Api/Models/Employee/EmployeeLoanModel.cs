/*
 * Holds an employee loan with its amount, start date, number of installments and interest rate,
 * and a separate shape that carries only a loan id and its approval status. ApprovedStatus is a
 * free string. The approver and the apply and approval dates are nullable, so they stay null until
 * set.
 */
using System;

namespace TordaVan.Api.Models
{
    public class EmployeeLoanModel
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

        public string ApprovedStatus { get; set; }

        public int? LoanApprovedBy { get; set; }

        public DateTime? LoanApplyDate { get; set; }
        public DateTime? LoanApprovedDate { get; set; }
    }

    public class EmployeeLoanStatusModel
    {
        public int EmployeeLoanId { get; set; }
        public string ApprovedStatus { get; set; }
    }
}
