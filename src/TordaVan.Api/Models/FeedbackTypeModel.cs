/*
 * Defines a feedback type record and a reduced id-and-name version of it for selection lists.
 */
namespace TordaVan.Api.Models
{
    public class FeedbackTypeModel
    {
        public int FeedbackTypeId { get; set; }
        public string FeedbackType { get; set; } = null!;
        public string FeedbackDescription { get; set; } = null!;
    }

    public class FeedbackTypeDropDownModel
    {
        public int FeedbackTypeId { get; set; }
        public string FeedbackType { get; set; } = null!;
    }
}
