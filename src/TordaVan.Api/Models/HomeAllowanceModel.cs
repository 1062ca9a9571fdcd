/*
 * Puts a home expense header and one of its detail lines into a single flat record: approval
 * fields and totals sit beside the route, site, work order, mode of travel and line amount. Header
 * fields are mostly nullable, while the detail ids and Expenses are value types that read 0 when
 * unset.
 */
using System;

namespace TordaVan.Api.Models
{
    public class HomeAllowanceModel
    {
        public int HomeExpenseId { get; set; }
        public int? UserId { get; set; }
        public int? ApprovedBy { get; set; }
        public DateTime? TravelDate { get; set; }
        public decimal? TotalExpense { get; set; }
        public DateTime? ApprovedDate { get; set; }
        public decimal? ApprovedExpense { get; set; }
        /// <summary>
        /// Declared string? yet initialised with null!, so it starts null either way and null is a
        /// normal value.
        /// </summary>
        public string? ApproverRemarks { get; set; } = null!;
        public string? EmployeeName { get; set; } = null!;
        public string? ApprovedByName { get; set; } = null!;
        public int HomeExpenseDetailId { get; set; }
        public string? TravelFrom { get; set; } = null!;
        public string? TravelTo { get; set; } = null!;
        public int SiteId { get; set; }
        public int WorkOrderId { get; set; }
        public string? ModeOfTravel { get; set; } = null!;
        public decimal Expenses { get; set; }
        public string? SiteName { get; set; } = null!;
        public string? WorkOrderNo { get; set; } = null!;
    }
}
