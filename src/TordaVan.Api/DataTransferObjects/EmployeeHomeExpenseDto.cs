/*
 * Holds the header of a home travel expense claim: the travel date, the claimed total, the
 * optional approver id, approval date, approved amount and remarks, and the user plus a text form
 * of the date.
 */
using System;

namespace TordaVan.Api.DataTransferObjects
{
    public class EmployeeHomeExpenseDto
    {
        public int HomeExpenseId {  get; set; }
        public DateTime TravelDate { get; set; }
        public decimal? TotalExpense { get; set; }
        public int? ApprovedBy { get; set; }
        public DateTime? ApprovedDate { get; set; }
        public decimal? ApprovedExpense { get; set; }
        public string? ApproverRemarks { get; set; }
        public int? UserId {  get; set; }
        public string UserName { get; set; }
        public string TravelDateString { get; set; }
    }
}
