/*
 * Department contract: GetAll yields DepartmentDto, the single fetch and the Ddl list yield
 * DepartmentModel, and GetDepartmentForDdl filters by natureOfWorkId.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IDepartmentRepository
    {
        Task<List<DepartmentDto>> GetAll();
        Task<DepartmentModel> GetDepartmentDetails(int departmentId);
        Task InsertDepartment(DepartmentModel objDepartment);
        Task UpdateDepartment(DepartmentModel objDepartment);
        Task DeleteDepartment(int departmentId);
        Task<List<DepartmentModel>> GetDepartmentForDdl(int natureOfWorkId);
    }
}
