/*
 * Declares the asynchronous contract for quiz question options and quiz history. It covers insert,
 * update, deactivate and delete of questions by id, plus inserting history records and listing
 * them per user id.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IQuizQuestionOptionRepository
    {
        Task<ResultMessage> InsertQuestionOptionAsync(QuizQuestionOptionModel objQuiz);
        /// <summary>
        /// Deactivate and delete are separate members, though both take only an id.
        /// </summary>
        Task<ResultMessage> DeactivateQuestion(int id);
        Task<ResultMessage> DeleteQuestionOption(int id);
        Task<ResultMessage> UpdateQuestionOption(QuizQuestionOptionModel objQuiz);
        Task<ResultMessage> InsertQuizHistoryAsync(QuizHistoryModel objQuiz);
        Task<List<QuizHistoryResponse>> GetQuizzesByUserIdAsync(int userId);

    }
}
