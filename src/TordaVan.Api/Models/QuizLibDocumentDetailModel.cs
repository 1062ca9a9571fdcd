/*
 * Title and description of a document under a category detail.
 */
namespace TordaVan.Api.Models
{
    public class QuizLibDocumentDetailModel
    {
        public string title { get; set; }
        public string description { get; set; }
        public int categoryDetailId { get; set; }
    }
}
