/*
 * Describes a feedback entry for a party, site and work order, with its detail ratings in
 * DetailList.
 */
using System.ComponentModel.DataAnnotations;

namespace TordaVan.Api.Models
{
    public class CustomerFeedbackModel
    {
        public int CustomerFeedbackId { get; set; }
        public int PartyId { get; set; }
        public int UserId { get; set; }
        public int SiteId { get; set; }
        public int WorkOrderId { get; set; }
        public string Remarks { get; set; } = null!;
        public string? PartyName { get; set; } = null!;
        public DateTime FeedbackDate { get; set; }
        /// <summary>
        /// Not initialised, so it is null until a list is assigned.
        /// </summary>
        public List<CustomerFeedbackDetailModel> DetailList { get; set; }

    }
}
