/*
 * Header of a trip's expense claim: the trip's ids, imprest, total and approved amounts, approver
 * details and display names.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class EmployeeTourExpenseDto
    {
        public int TripId { get; set; }

        public int PartyId { get; set; }

        public int SiteId { get; set; }

        public int WorkOrderId { get; set; }

        public int UserId { get; set; }

        public string? LocationOfStay { get; set; }

        /// <summary>
        /// Dates appear twice, as nullable DateTime values here and as the *DateString properties
        /// below; the class does not keep the two in step.
        /// </summary>
        public DateTime? DepartureDate { get; set; }

        public DateTime? ArrivalDate { get; set; }

        public decimal? ImprestAmount { get; set; }

        public decimal? TotalExpense { get; set; }

        /// <summary>
        /// Nullable, so a claim can be carried with no approver; ApprovedDate, ApprovedExpense and
        /// ApproverRemarks are nullable too.
        /// </summary>
        public int? ApprovedBy { get; set; }

        public DateTime? ApprovedDate { get; set; }

        public decimal? ApprovedExpense { get; set; }

        public string? ApproverRemarks { get; set; }

        public string? PartyName { get; set; }

        public string? SiteName { get; set; }

        public string? WorkOrderNo { get; set; }

        public string? EmployeeName { get; set; }

        public string? ApprovedByName { get; set; }

        public string? DepartureDateString { get; set; }

        public string? ArrivalDateString { get; set; }

        public string? ApprovedDateString { get; set; }

        public string? CompanyName { get; set; }
    }
}
