/*
 * Result of one quiz attempt by a user in a category: question count, correct answers and score.
 */
namespace TordaVan.Api.Models
{
    public class QuizHistoryModel
    {
        public int userId { get; set; }
        public int categoryId { get; set; }
        public int totalQuestions { get; set; }
        public int correctAnswers { get; set; }
        public int score { get; set; }
    }
}
