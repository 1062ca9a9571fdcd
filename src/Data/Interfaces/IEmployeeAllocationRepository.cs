/*
 * Declares async operations on employee allocations, listed per company or per site as DTOs and
 * read by id as a model.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IEmployeeAllocationRepository
    {
        Task<List<EmployeeAllocationDto>> GetAll(int companyId);
        Task<List<EmployeeAllocationDto>> GetAllocatedEmployee(int SiteId);
        Task<EmployeeAllocationModel> GetEmployeeAllocationDetails(int employeeAllocationId);
        /// <summary>
        /// Insert and update take EmployeeAllocationDto rather than the EmployeeAllocationModel
        /// type that the detail read returns.
        /// </summary>
        Task InsertEmployeeAllocation(EmployeeAllocationDto objEmployeeAllocation);
        Task UpdateEmployeeAllocation(EmployeeAllocationDto objEmployeeAllocation);
        Task DeleteEmployeeAllocation(int employeeAllocationId);
    }
}
