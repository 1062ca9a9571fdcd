/*
 * Declares async operations on petty expense detail lines: a DTO list per petty expense id, a
 * model fetch by detail id, and insert, update and delete.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IEmployeePettyExpenseDetailRepository
    {
        Task<List<EmployeePettyExpenseDetailDto>> GetAll(int pettyExpenseId);
        Task<EmployeePettyExpenseDetailModel> GetEmployeePettyExpenseDetailDetails(int pettyExpenseDetailId);
        /// <summary>
        /// Writes take EmployeePettyExpenseDetailDto, not the model type that the fetch returns.
        /// </summary>
        Task InsertEmployeePettyExpenseDetail(EmployeePettyExpenseDetailDto objEmployeePettyExpenseDetail);
        Task UpdateEmployeePettyExpenseDetail(EmployeePettyExpenseDetailDto objEmployeePettyExpenseDetail);
        Task DeleteEmployeePettyExpenseDetail(int pettyExpenseDetailId);
    }
}
