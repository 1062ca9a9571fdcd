/*
 * Captures a customer complaint at a site, with who raised it, whom it is against, whether and
 * when it was resolved, and the measures taken.
 */
using System.ComponentModel.DataAnnotations;

namespace TordaVan.Api.Models
{
    public class CustomerComplaintModel
    {
        public int ComplaintId { get; set; }
        public int SiteId { get; set; }
        public string? SiteName { get; set; }
        public int? WorkOrderId { get; set; }
        public string? WorkOrderNo { get; set; }
        public string? PartyName { get; set; }
        public string? Complainant { get; set; }
        public string? ComplainantDesignation { get; set; }
        public DateTime? ComplainDate { get; set; }
        public string? Remarks { get; set; }
        public string? ComplaintAgainst { get; set; } 
        /// <summary>
        /// Nullable bool, so a complaint can be marked resolved, unresolved, or left unmarked.
        /// </summary>
        public bool? ComplainResolved { get; set; }
        public DateTime? ComplainResolvedDate { get; set; }
        public string? MeasuresTaken { get; set; }
        /// <summary>
        /// Text forms of the two dates, held next to the DateTime values.
        /// </summary>
        public string? ComplainDateString { get; set; }
        public string? ComplainResolvedDateString { get; set; }
        public string? CompanyName { get; set; }
    }
}
