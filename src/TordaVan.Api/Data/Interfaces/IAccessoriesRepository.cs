/*
 * Contract for accessories scoped to a company: list by companyId, then fetch, insert, update and
 * delete, each wrapped in a ResultMessage.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IAccessoriesRepository
    {
        Task<ResultMessage> GetAll(int companyId);
        Task<ResultMessage> GetAccessoriesDetails(int accessoryId);
        Task<ResultMessage> InsertAccessories(AccessoriesModel objAccessories);
        Task<ResultMessage> UpdateAccessories(AccessoriesModel objAccessories);
        Task<ResultMessage> DeleteAccessories(int accessoryId);
        /// <summary>
        /// Narrows by both machineId and companyId.
        /// </summary>
        Task<ResultMessage> GetAccessoriesForDdl(int machineId, int companyId);
    }
}
