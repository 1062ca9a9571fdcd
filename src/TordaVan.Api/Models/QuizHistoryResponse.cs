/*
 * Stored quiz attempt returned to a caller. The attempt's own id, title and date sit alongside the
 * same user, category and scoring fields as QuizHistoryModel.
 */
namespace TordaVan.Api.Models
{
    public class QuizHistoryResponse
    {
        public int id { get; set; }
        public int userId { get; set; }
        public int categoryId { get; set; }
        public string quizTitle { get; set; }
        public int totalQuestions { get; set; }
        public int correctAnswers { get; set; }
        public int score { get; set; }
        public DateTime attemptDate { get; set; }
    }
}
