/*
 * Declares account operations: authentication, verification of a hash against a stored hash and
 * salt, registration, listing, lookup, update and delete. Four of these members are synchronous.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IUserRepository
    {
        Task<UserModel> AuthenticateUser(string userName, string password);
        bool VerifyPasswordHash(string password, byte[] storedHash, byte[] storedSalt);
        Task Register(UserDto userDto, string password);
        List<UserModel> GetUsers();
        Task<UserModel> GetUserDetails(string userName, int userId);
        void UpdateUser(UserModel objUser, string password);
        void DeleteUser(int userId);
    }
}
