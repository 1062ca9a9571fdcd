/*
 * Declares the asynchronous contract for salary heads with typed results: two lists, a nullable
 * single read by id, and writes that return only a Task.
 */
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface ISalaryHeadRepository
    {
        Task<List<SalaryHeadModel>> GetAll();
        Task<SalaryHeadModel?> GetSalaryHeadDetails(int salaryHeadId);
        Task InsertSalaryHead(SalaryHeadModel objSalaryHead);
        Task UpdateSalaryHead(SalaryHeadModel objSalaryHead);
        Task DeleteSalaryHead(int salaryHeadId);
        Task<List<SalaryHeadModel>> GetSalaryHeadForDdl();
    }
}
