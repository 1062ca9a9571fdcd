/*
 * Declares async operations on employee uniforms, all returning ResultMessage: company list, fetch
 * by record id or by employee id, insert, update and delete.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IEmployeeUniformRepository
    {
        Task<ResultMessage> GetAll(int companyId);
        Task<ResultMessage> GetEmployeeUniformDetails(int employeeUniformId);
        Task<ResultMessage> GetEmployeeUniformByEmpId(int EmployeeId);
        Task<ResultMessage> InsertEmployeeUniform(EmployeeUniformModel objEmployeeUniform);
        Task<ResultMessage> UpdateEmployeeUniform(EmployeeUniformModel objEmployeeUniform);
        Task<ResultMessage> DeleteEmployeeUniform(int employeeUniformId);

        /// <summary>
        /// Returns are recorded through the same EmployeeUniformModel as other updates, but via
        /// this separate method.
        /// </summary>
        Task<ResultMessage> UpdateEmployeeUniformReturn(EmployeeUniformModel objEmployeeUniform);
    }
}
