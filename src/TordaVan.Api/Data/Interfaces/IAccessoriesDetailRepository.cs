/*
 * Contract for accessory detail rows under one accessory: GetAll takes the parent accessoryId, the
 * others take a detail id or model, and every call, including a separate MPR update, answers with
 * a ResultMessage.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IAccessoriesDetailRepository
    {
        Task<ResultMessage> GetAll(int accessoryId);
        Task<ResultMessage> GetAccessoriesDetailDetails(int accessoryDetailId);
        Task<ResultMessage> InsertAccessoriesDetail(AccessoriesDetailModel objAccessoriesDetail);
        Task<ResultMessage> UpdateAccessoriesDetail(AccessoriesDetailModel objAccessoriesDetail);
        Task<ResultMessage> DeleteAccessoriesDetail(int accessoryDetailId);
        /// <summary>
        /// Same model type as UpdateAccessoriesDetail, but a separate operation.
        /// </summary>
        Task<ResultMessage> UpdateAccessoriesDetailMPR(AccessoriesDetailModel objAccessoriesDetail);
    }
}
