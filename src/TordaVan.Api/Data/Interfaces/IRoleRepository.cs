/*
 * Declares the asynchronous contract for roles: list, read, insert, update and delete keyed by
 * role id or RoleModel, plus GetRoleForDdl, with each member returning a ResultMessage.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IRoleRepository
    {
        Task<ResultMessage> GetAll();
        Task<ResultMessage> GetRoleDetails(int roleId);
        Task<ResultMessage> InsertRole(RoleModel objRole);
        Task<ResultMessage> UpdateRole(RoleModel objRole);
        Task<ResultMessage> DeleteRole(int roleId);
        Task<ResultMessage> GetRoleForDdl();
    }
}
