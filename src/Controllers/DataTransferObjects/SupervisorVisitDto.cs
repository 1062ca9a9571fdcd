/*
 * Holds one supervisor visit as a flat record: its own id, the user, site and work order it refers
 * to, check-in and check-out times, up to four contact names, a visit summary, and name and time
 * strings carried next to those ids.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class SupervisorVisitDto
    {
        public int SupervisorVisitId { get; set; }
        public int UserId { get; set; }
        public int SiteId { get; set; }
        public int WorkOrderId { get; set; }
        /// <summary>
        /// Checkin and Checkout are non-nullable, so a visit with no value set holds
        /// DateTime.MinValue rather than null; CheckinString and CheckoutString are separate fields
        /// and nothing here keeps them in step.
        /// </summary>
        public DateTime Checkin { get; set; }
        public string? ContactPerson1 { get; set; }
        public string? ContactPerson2 { get; set; }
        public string? ContactPerson3 { get; set; }
        public string? ContactPerson4 { get; set; }
        public DateTime Checkout { get; set; }
        public string? VisitSummary { get; set; }
        public string? SiteName { get; set; }
        public string? WorkOrderNo { get; set; }
        public string? EmployeeName { get; set; }
        public string? CheckinString { get; set; }
        public string? CheckoutString { get; set; }
        public string? PartyName { get; set; }
        public string? CompanyName { get; set; }

    }
}
