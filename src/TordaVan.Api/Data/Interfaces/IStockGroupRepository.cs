/*
 * Declares the asynchronous contract for stock groups with typed results: two list reads, a
 * nullable read by stock group id, and writes that return only a Task.
 */
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IStockGroupRepository
    {
        Task<List<StockGroupModel>> GetAll();
        Task<StockGroupModel?> GetStockGroupDetails(int stockGroupId);
        Task InsertStockGroup(StockGroupModel objStockGroup);
        Task UpdateStockGroup(StockGroupModel objStockGroup);
        Task DeleteStockGroup(int stockGroupId);
        Task<List<StockGroupModel>> GetStockGroupForDdl();
    }
}
