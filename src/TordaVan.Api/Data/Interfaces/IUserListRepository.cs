/*
 * Declares a company's user list and a user status update, both returning a nullable
 * ResultMessage.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.DataTransferObjects;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IUserListRepository
    {
        Task<ResultMessage?> GetUserListAll(int companyId);
        Task<ResultMessage?> UpdateUserStatus(UserListDto objStatus);
    }
}
