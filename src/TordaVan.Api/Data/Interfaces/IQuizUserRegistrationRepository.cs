/*
 * Declares a single asynchronous insert that registers a quiz user and reports the outcome as a
 * ResultMessage.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IQuizUserRegistrationRepository
    {
        Task<ResultMessage> InsertQuizUserAsync(QuizUserRegistrationModel objQuizUserRegistration);
    }
}
