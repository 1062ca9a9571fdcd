/*
 * Declares async operations on employee transfers: company list, fetch, insert, update and delete,
 * each returning a ResultMessage rather than typed data.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IEmployeeTransferRepository
    {
        Task<ResultMessage> GetAll(int companyId);
        Task<ResultMessage> GetEmployeeTransferDetails(int transferId);
        Task<ResultMessage> InsertEmployeeTransfer(EmployeeTransferModel objEmployeeTransfer);
        Task<ResultMessage> UpdateEmployeeTransfer(EmployeeTransferModel objEmployeeTransfer);
        Task<ResultMessage> DeleteEmployeeTransfer(int transferId);
    }
}
