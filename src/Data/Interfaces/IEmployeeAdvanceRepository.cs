/*
 * Declares async operations on employee advances: a company-scoped DTO list, a model by advance
 * id, insert, update and delete, none of whose writes return a value.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IEmployeeAdvanceRepository
    {
        Task<List<EmployeeAdvanceDto>> GetAll(int companyId);
        Task<EmployeeAdvanceModel> GetEmployeeAdvanceDetails(int employeeAdvanceId);
        Task InsertEmployeeAdvance(EmployeeAdvanceModel objEmployeeAdvance);
        Task UpdateEmployeeAdvance(EmployeeAdvanceModel objEmployeeAdvance);
        Task DeleteEmployeeAdvance(int employeeAdvanceId);
    }
}
