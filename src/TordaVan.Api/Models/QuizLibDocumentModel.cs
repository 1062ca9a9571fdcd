/*
 * One library document with its URL and owning category detail. downloadStatus and isActive are
 * int flags rather than bools.
 */
namespace TordaVan.Api.Models
{
    public class QuizLibDocumentModel
    {
        public int id { get; set; }
        public string title { get; set; }
        public string description { get; set; }
        public string documentUrl { get; set; }
        public int libCategoryDetailId { get; set; }
        public int downloadStatus { get; set; }
        public int isActive { get; set; }
    }
}
