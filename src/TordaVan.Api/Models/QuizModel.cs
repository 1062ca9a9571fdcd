/*
 * Definition of one quiz in a category, with a flag for shuffling its questions.
 */
namespace TordaVan.Api.Models
{
    public class QuizModel
    {
        public string quizTitle { get; set; }
        public string quizDescription { get; set; }
        public string imagePath { get; set; }
        public int catId { get; set; }
        public bool shuffleQuestions { get; set; }
    }
}
