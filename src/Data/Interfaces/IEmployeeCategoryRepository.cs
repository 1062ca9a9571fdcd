/*
 * Declares async operations on employee categories: an unscoped DTO list, a model by id, insert,
 * update and delete.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IEmployeeCategoryRepository
    {
        Task<List<EmployeeCategoryDto>> GetAll();
        Task<EmployeeCategoryModel> GetEmployeeCategoryDetails(int employeeCategoryId);
        Task InsertEmployeeCategory(EmployeeCategoryModel objEmployeeCategory);
        Task UpdateEmployeeCategory(EmployeeCategoryModel objEmployeeCategory);
        Task DeleteEmployeeCategory(int employeeCategoryId);
        /// <summary>
        /// Dropdown entries are filtered by departmentId and come back as full
        /// EmployeeCategoryModel objects.
        /// </summary>
        Task<List<EmployeeCategoryModel>> GetEmployeeCategoryForDdl(int departmentId);
    }
}
