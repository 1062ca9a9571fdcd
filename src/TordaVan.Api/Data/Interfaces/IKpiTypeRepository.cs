/*
 * KPI type contract using KpiTypeModel for every read and write, with an unfiltered
 * GetKpiTypeForDdl list.
 */
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IKpiTypeRepository
    {
        Task<List<KpiTypeModel>> GetAll();
        Task<KpiTypeModel> GetKpiTypeDetails(int kpiTypeId);
        Task InsertKpiType(KpiTypeModel objKpiType);
        Task UpdateKpiType(KpiTypeModel objKpiType);
        Task DeleteKpiType(int kpiTypeId);
        Task<List<KpiTypeModel>> GetKpiTypeForDdl();
    }
}
