/*
 * Weightage contract: GetAll yields KpiWeightageDto, fetch the model, writes bare Task;
 * GetKpiWeightageForDdl lists KpiWeightageDropdownModel rows for one kpiId.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IKpiWeightageRepository
    {
        Task<List<KpiWeightageDto>> GetAll();
        Task<KpiWeightageModel> GetKpiWeightageDetails(int kpiWeightageId);
        Task InsertKpiWeightage(KpiWeightageModel objKpiWeightage);
        Task UpdateKpiWeightage(KpiWeightageModel objKpiWeightage);
        Task DeleteKpiWeightage(int kpiWeightageId);
        Task<List<KpiWeightageDropdownModel>> GetKpiWeightageForDdl(int kpiId);
    }
}
