/*
 * Declares async operations on tour expenses: company list, fetch by trip id, insert and update,
 * each returning a ResultMessage.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IEmployeeTourExpenseRepository
    {
        Task<ResultMessage> GetAll(int companyId);
        Task<ResultMessage> GetEmployeeTourExpenseDetails(int tripId);
        Task<ResultMessage> InsertEmployeeTourExpense(EmployeeTourExpenseModel objEmployeeTourExpense);
        Task<ResultMessage> UpdateEmployeeTourExpense(EmployeeTourExpenseModel objEmployeeTourExpense);
        /// <summary>
        /// Delete and the approval update return no result, and approval takes its own
        /// EmployeeApproveTourExpenseModel.
        /// </summary>
        Task DeleteEmployeeTourExpense(int tripId);
        Task UpdateEmployeeApproveTourExpense(EmployeeApproveTourExpenseModel objEmployeeApproveTourExpense);
    }
}
