/*
 * One supervisor visit to a site and work order, with check-in and check-out times, up to four
 * contact persons and a summary.
 */
namespace TordaVan.Api.Models
{
    public class SupervisorVisitModel
    {
        public int UserId { get; set; }
        public int SiteId { get; set; }
        public int WorkOrderId { get; set; }
        public DateTime Checkin { get; set; }
        /// <summary>
        /// Each contact slot starts as null!, so it stays null until set even though it is declared
        /// non-nullable.
        /// </summary>
        public string ContactPerson1 { get; set; } = null!;
        public string ContactPerson2 { get; set; } = null!;
        public string ContactPerson3 { get; set; } = null!;
        public string ContactPerson4 { get; set; } = null!;
        public DateTime Checkout { get; set; }
        public string VisitSummary { get; set; } = null!;
    }
}
