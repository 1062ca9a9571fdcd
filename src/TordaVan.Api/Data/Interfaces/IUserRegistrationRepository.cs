/*
 * Declares a single asynchronous insert of a new user registration.
 */
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IUserRegistrationRepository
    {
        Task InsertUserAsync(UserRegistrationModel objUserRegistration);
    }
}
