/*
 * Declares async operations on employee fines and damages: list, fetch by id, insert, update and
 * delete.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IEmployeeFineAndDamageRepository
    {
        /// <summary>
        /// Unlike the other reads, the list is filtered by a string type instead of an integer id.
        /// </summary>
        Task<List<EmployeeFineAndDamageDto>> GetAll(string type);
        Task<EmployeeFineAndDamageModel> GetEmployeeFineAndDamageDetails(int fineAndDamageId);
        Task InsertEmployeeFineAndDamage(EmployeeFineAndDamageModel objEmployeeFineAndDamage);
        Task UpdateEmployeeFineAndDamage(EmployeeFineAndDamageModel objEmployeeFineAndDamage);
        Task DeleteEmployeeFineAndDamage(int fineAndDamageId);
    }
}
