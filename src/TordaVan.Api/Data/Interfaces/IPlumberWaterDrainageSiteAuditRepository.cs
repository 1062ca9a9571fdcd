/*
 * Declares four operations for plumber water drainage site audits: a header query that takes a
 * filter model, a header insert that yields an int, an insert for a detail row, and a detail query
 * by an int id.
 */
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IPlumberWaterDrainageSiteAuditRepository
    {
        Task<List<PlumberWaterDrainageSiteAuditModel>> GetPlumberWaterDrainageSiteAuditDetailsAsync(PlumberWaterDrainageSiteAuditGetModel objpolumberWaterDrainageSiteAudit);
        Task<int> InsertPlumberWaterDrainageSiteAudit(PlumberWaterDrainageSiteAuditModel objPlumberWaterDrainageSiteAudit);
        Task InsertPlumberWaterDrainageDetailSiteAudit(PlumberWaterDrainageSiteAuditDetailModel objPlumberWaterDrainageDetailSiteAudit);
        Task<List<PlumberWaterDrainageSiteAuditDetailModel>> GetPlumberWaterDrainageSiteAuditdetailDetailsAsync(int Id);
    }
}
