/*
 * Declares one async read returning leave balance rows as a list for one employee id.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IEmployeeLeaveBalanceRepository
    {
        Task<List<EmployeeLeaveBalanceDto>> GetEmployeeLeaveBalance(int employeeId);
    }
}
