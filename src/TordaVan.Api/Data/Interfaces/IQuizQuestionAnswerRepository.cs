/*
 * Declares one asynchronous read returning the question-and-answer models for a category id.
 */
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IQuizQuestionAnswerRepository
    {
        Task<List<QuizQuestionAnswerModel>> GetQuestionAnswerDetails(int categoryId);
    }
}
