/*
 * Declares async operations on employee loans: an unscoped DTO list, model fetch, insert, update
 * and delete by id.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IEmployeeLoanRepository
    {
        Task<List<EmployeeLoanDto>> GetAll();
        Task<EmployeeLoanModel> GetEmployeeLoanDetails(int employeeLoanId);
        Task InsertEmployeeLoan(EmployeeLoanModel objEmployeeLoan);
        Task UpdateEmployeeLoan(EmployeeLoanModel objEmployeeLoan);
        Task DeleteEmployeeLoan(int employeeLoanId);

        /// <summary>
        /// Status changes go through a separate EmployeeLoanStatusModel rather than the full loan
        /// update.
        /// </summary>
        Task UpdateEmployeeLoanStatusUpdate(EmployeeLoanStatusModel objEmployeeLoan);
    }
}
