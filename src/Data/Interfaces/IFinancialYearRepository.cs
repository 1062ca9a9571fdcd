/*
 * Declares async operations on financial years, each returning a ResultMessage: list, fetch by id,
 * insert, update, delete, and an unfiltered dropdown list.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IFinancialYearRepository
    {
        Task<ResultMessage> GetAll();
        Task<ResultMessage> GetFinancialYearDetails(int financialYearId);
        Task<ResultMessage> InsertFinancialYear(FinancialYearModel objFinancialYear);
        Task<ResultMessage> UpdateFinancialYear(FinancialYearModel objFinancialYear);
        Task<ResultMessage> DeleteFinancialYear(int financialYearId);
        Task<ResultMessage> GetFinancialYearForDdl();
    }
}
