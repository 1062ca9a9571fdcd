/*
 * Two totals for a quiz dashboard: users and subject categories.
 */
namespace TordaVan.Api.Models
{
    public class QuizDashboardCounts
    {
        public int UserCount { get; set; }
        public int SubjectCategoryCount { get; set; }
    }
}
