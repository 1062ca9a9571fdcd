/*
 * One quiz category with a name, a description and an icon path.
 */
namespace TordaVan.Api.Models
{
    public class QuizCategoryModel
    {
        public int id { get; set; }
        public string CategoryName { get; set; }
        public string CategoryDescription { get; set; }
        public string iconPath { get; set; }
    }
}
