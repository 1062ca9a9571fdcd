/*
 * Declares the asynchronous contract for quiz user login, dashboard counts, user listing and
 * deleting a user by id.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Models;
using Microsoft.AspNetCore.Mvc;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IQuizLoginRepository
    {
        /// <summary>
        /// Returns an MVC ActionResult, so an implementation can produce either the model or an
        /// HTTP result; it takes a mobile number, a password and a token.
        /// </summary>
        Task<ActionResult<QuizLoginModel>> GetQuizLoginDetails(string mobileno, string Password,string token);
        Task<ActionResult<QuizDashboardCounts>> GetDashboardCount();
        Task<List<QuizLoginModel>> GetUserList();
        Task<ResultMessage> DeleteUser(int id);
    }
}
