/*
 * Holds one feedback entry for a site and work order, with its lines in DetailList and names for
 * display.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class CustomerFeedbackDto
    {
        public int CustomerFeedbackId { get; set; }
        public int SiteId { get; set; }
        public string? SiteName { get; set; }
        public int WorkOrderId { get; set; }
        public string? WorkOrderNo { get; set; }
        public int PartyId { get; set; }
        public string? PartyName { get; set; }
        public string? Remarks { get; set; }
        /// <summary>
        /// FeedbackDate is a DateTime that defaults to DateTime.MinValue; the same date can also
        /// travel as FeedbackDateString.
        /// </summary>
        public DateTime FeedbackDate { get; set; }

        public string? FeedbackDateString { get; set; }  // format: yyyy-MM-dd

        public string? CompanyName { get; set; }

        /// <summary>
        /// DetailList is nullable, so an entry with no lines can have either a null list or an
        /// empty one.
        /// </summary>
        public List<CustomerFeedbackDetailDto>? DetailList { get; set; }
    }
}
