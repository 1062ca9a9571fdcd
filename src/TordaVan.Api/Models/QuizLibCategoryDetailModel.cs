/*
 * One entry under a library category, with title, description and image path. isActive is an int
 * flag rather than a bool.
 */
namespace TordaVan.Api.Models
{
    public class QuizLibCategoryDetailModel
    {
        public int id { get; set; }
        public string title { get; set; }
        public string description { get; set; }
        public string imagePath { get; set; }
        public int libCategoryId { get; set; }
        public int isActive { get; set; }
    }
}
