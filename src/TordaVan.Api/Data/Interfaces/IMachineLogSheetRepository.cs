/*
 * Log sheet contract: an unfiltered GetAll, a company-scoped list, and an insert, each returning a
 * ResultMessage.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IMachineLogSheetRepository
    {
        Task<ResultMessage> GetAll();
        Task<ResultMessage> InsertMachineLogSheet(MachineLogSheetModel objachineLogSheet);
        Task<ResultMessage> GetMachineLogSheetList(int companyId);
    }
}
