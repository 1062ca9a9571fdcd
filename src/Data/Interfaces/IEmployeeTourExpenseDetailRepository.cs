/*
 * Declares async operations on tour expense detail rows, keyed by trip id and trip detail id.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IEmployeeTourExpenseDetailRepository
    {
        Task<ResultMessage> GetAll(int tripId);
        Task<ResultMessage> GetEmployeeTourExpenseDetailDetails(int tripDetailId);
        Task<ResultMessage> InsertEmployeeTourExpenseDetail(EmployeeTourExpenseDetailModel objEmployeeTourExpenseDetail);
        Task<ResultMessage> UpdateEmployeeTourExpenseDetail(EmployeeTourExpenseDetailModel objEmployeeTourExpenseDetail);
        /// <summary>
        /// Delete is the only method here returning a plain Task; the others return ResultMessage.
        /// </summary>
        Task DeleteEmployeeTourExpenseDetail(int tripDetailId);
    }
}
