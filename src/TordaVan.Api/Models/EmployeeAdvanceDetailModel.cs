/*
 * Records one repayment against an advance, with an amount and date that may each be null.
 */
using System.ComponentModel.DataAnnotations;

namespace TordaVan.Api.Models
{
    public class EmployeeAdvanceDetailModel
    {
        public int EmployeeAdvanceDetailId { get; set; }
        public int EmployeeAdvanceId { get; set; }
        public decimal? PaidAmount { get; set; }
        public DateTime? PaidDate { get; set; }
    }
}
