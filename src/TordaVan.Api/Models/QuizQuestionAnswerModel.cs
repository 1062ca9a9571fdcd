/*
 * One multiple-choice question in a category, with four options A to D and the correct answer as
 * text. isActive is an int flag.
 */
namespace TordaVan.Api.Models
{
    public class QuizQuestionAnswerModel
    {
        public int id { get; set; }
        public int categoryId { get; set; }
        public string question { get; set; }
        public string optionA { get; set; }
        public string optionB { get; set; }
        public string optionC { get; set; }
        public string optionD { get; set; }
        public string correctAnswer { get; set; }
        public int isActive { get; set; }
    }
}
