/*
 * KPI contract: GetAll yields KeyPerformanceIndicatorDto, the single fetch the model, and writes
 * return bare Task.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IKeyPerformanceIndicatorRepository
    {
        Task<List<KeyPerformanceIndicatorDto>> GetAll();
        Task<KeyPerformanceIndicatorModel> GetKeyPerformanceIndicatorDetails(int keyPerformanceIndicatorId);
        Task InsertKeyPerformanceIndicator(KeyPerformanceIndicatorModel objKeyPerformanceIndicator);
        Task UpdateKeyPerformanceIndicator(KeyPerformanceIndicatorModel objKeyPerformanceIndicator);
        Task DeleteKeyPerformanceIndicator(int keyPerformanceIndicatorId);
        /// <summary>
        /// Lists KeyPerformanceIndicatorDropdownModel rows for one kpiTypeId, the same id
        /// IKpiTypeRepository works with.
        /// </summary>
        Task<List<KeyPerformanceIndicatorDropdownModel>> GetKeyPerformanceIndicatorForDdl(int kpiTypeId);
    }
}
