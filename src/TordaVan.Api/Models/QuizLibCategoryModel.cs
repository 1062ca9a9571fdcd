/*
 * One library subject with its name, description and icon path.
 */
namespace TordaVan.Api.Models
{
    public class QuizLibCategoryModel
    {
        public int id { get; set; }
        public string libSubjectName { get; set; }
        public string libSubjectDescription { get; set; }
        public string iconPath { get; set; }
    }
}
