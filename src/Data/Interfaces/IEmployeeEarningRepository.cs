/*
 * Declares async operations on employee earnings: a company list, a filtered search, single fetch,
 * insert, update, delete and a generation step.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IEmployeeEarningRepository
    {
        Task<List<EmployeeEarningDto>> GetAll(int companyId);
        /// <summary>
        /// Search takes company, party, site, work order, month and year in one call.
        /// </summary>
        Task<List<EmployeeEarningDto>> Search(int companyId, int partyId, int siteId, int workOrderId, int month, int year);
        Task<EmployeeEarningModel> GetEmployeeEarningDetails(int employeeEarningId);
        Task InsertEmployeeEarning(EmployeeEarningModel objEmployeeEarning);
        Task UpdateEmployeeEarning(EmployeeEarningModel objEmployeeEarning);
        Task DeleteEmployeeEarning(int employeeEarningId);
        Task GenerateEarning(RecalculateEarningModel objReCalculate);
    }
}
