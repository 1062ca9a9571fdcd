/*
 * Declares the asynchronous contract for role-to-menu mappings, which are listed per company id
 * and read or deleted by their own id, with each call returning a ResultMessage.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IRoleWiseMenuRepository
    {
        Task<ResultMessage> GetAll(int companyId);
        Task<ResultMessage> GetRoleWiseMenuDetails(int id);
        Task<ResultMessage> InsertRoleWiseMenu(RoleWiseMenuModel objRoleWiseMenu);
        Task<ResultMessage> UpdateRoleWiseMenu(RoleWiseMenuModel objRoleWiseMenu);
        Task<ResultMessage> DeleteRoleWiseMenu(int id);
        /// <summary>
        /// Takes both a company id and a role id, narrowing the company-only scope that GetAll
        /// uses.
        /// </summary>
        Task<ResultMessage> CompanyRoleWiseMenu(int companyId, int roleId);
    }
}
