/*
 * Declares async operations on petty expenses, listed per employee id and fetched as a model.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IEmployeePettyExpenseRepository
    {
        Task<List<EmployeePettyExpenseDto>> GetAll(int employeeId);
        Task<EmployeePettyExpenseModel> GetEmployeePettyExpenseDetails(int pettyExpenseId);
        /// <summary>
        /// Insert is the only write here that returns a value, an int; update and delete return no
        /// result.
        /// </summary>
        Task<int> InsertEmployeePettyExpense(EmployeePettyExpenseDto objEmployeePettyExpense);
        Task UpdateEmployeePettyExpense(EmployeePettyExpenseDto objEmployeePettyExpense);
        Task DeleteEmployeePettyExpense(int pettyExpenseId);
    }
}
