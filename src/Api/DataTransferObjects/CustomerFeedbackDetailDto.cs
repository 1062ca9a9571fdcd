/*
 * Holds one rated line of a feedback. Rating is a plain int with no range enforced here.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class CustomerFeedbackDetailDto
    {
        public int FeedbackDetailId { get; set; }
        public int CustomerFeedbackId { get; set; }
        public int FeedbackTypeId { get; set; }
        public int Rating { get; set; }

        public string? FeedbackType { get; set; }
        public string? FeedbackDescription { get; set; }
    }
}
