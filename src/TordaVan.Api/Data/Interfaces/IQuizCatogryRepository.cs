/*
 * Declares the asynchronous contract for quiz categories: a typed list read, inserts of categories
 * and quizzes, and a delete by id, with each write returning a ResultMessage.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IQuizCatogryRepository
    {
        Task<List<QuizCategoryModel>> Getall();
        Task<ResultMessage> InsertQuizCategoryrAsync(QuizCategoryModel objQuizCategory);
        Task<ResultMessage> InsertQuizAsync(QuizModel objQuiz);
        Task<ResultMessage> DeleteQuizSubCategoryAsync(int id);

    }
}
