/*
 * Declares one async read: the detail rows belonging to an employee advance id.
 */
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IEmployeeAdvanceDetailRepository
    {
        Task<List<EmployeeAdvanceDetailModel>> GetAll(int employeeAdvanceId);
    }
}
