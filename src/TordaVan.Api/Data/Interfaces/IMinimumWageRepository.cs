/*
 * Minimum wage contract: GetAll yields MinimumWageDto, GetMinimumWageById the model, and insert,
 * update and delete return bare Task.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IMinimumWageRepository
    {
        Task<List<MinimumWageDto>> GetAll();
        Task<MinimumWageModel> GetMinimumWageById(int MinimumWageId);
        Task InsertMinimumWage(MinimumWageModel objMinimumWage);
        Task UpdateMinimumWage(MinimumWageModel objMinimumWage);
        Task DeleteMinimumWage(int id);
    }
}
