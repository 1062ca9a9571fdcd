/*
 * Declares the asynchronous operations for listing, fetching, inserting, updating and deleting
 * salary heads, which SalaryHeadRepository implements over stored procedures.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces;

public interface ISalaryHeadRepository
{
    Task<List<SalaryHeadModel>> GetAll();
    Task<SalaryHeadModel> GetSalaryHeadDetails(int salaryHeadId);
    Task<List<SalaryHeadModel>> GetSalaryHeadForDdl();
    Task InsertSalaryHead(SalaryHeadModel salaryHead);
    Task UpdateSalaryHead(SalaryHeadModel salaryHead);
    Task DeleteSalaryHead(int salaryHeadId);
}
