/*
 * Declares the asynchronous stock contract: a listing by company id, a search filtered by company,
 * financial year, item type and stock group ids, and an insert of a carry-forward record.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IStockRepository
    {
        Task<ResultMessage> GetAll(int companyId);
        Task<ResultMessage> Search(int companyId, int financialYearId, int itemTypeId, int stockGroupId);
        Task<ResultMessage> StockCarryForwardInsert(StockCarryForwardModel objStockCarryForward);
    }
}
