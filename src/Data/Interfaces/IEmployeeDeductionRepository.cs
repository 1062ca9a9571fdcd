/*
 * Declares async operations on employee deductions, all using EmployeeDeductionModel.
 */
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IEmployeeDeductionRepository
    {
        /// <summary>
        /// Listing is scoped by employee id, while the single fetch and delete use the deduction
        /// detail id.
        /// </summary>
        Task<List<EmployeeDeductionModel>> GetAll(int employeeId);
        Task<EmployeeDeductionModel> GetEmployeeDeductionDetails(int deductionDetailId);
        Task InsertEmployeeDeduction(EmployeeDeductionModel objEmployeeDeduction);
        Task UpdateEmployeeDeduction(EmployeeDeductionModel objEmployeeDeduction);
        Task DeleteEmployeeDeduction(int deductionDetailId);
    }
}
