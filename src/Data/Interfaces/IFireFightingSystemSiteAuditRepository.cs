using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IFireFightingSystemSiteAuditRepository
    {
        Task<List<FireFightingSystemSiteAuditModel>> GetAll();
        Task<FireFightingSystemSiteAuditModel> GetFireFightingSystemSiteAuditDetails(int Id);
        Task<List<FireFightingSystemSiteAuditModel>> GetFireFightingSystemSiteAuditDetailsAsync(FireFightingSystemDetailSiteAuditGetModel FireFightingSystemDetailSiteAuditGet);
        Task<int> InsertFireFightingSystemSiteAudit(FireFightingSystemSiteAuditModel objFireFightingSystemSiteAudit);
        Task UpdateFireFightingSystemSiteAudit(FireFightingSystemSiteAuditModel objFireFightingSystemSiteAudit);
        Task DeleteFireFightingSystemSiteAudit(int Id);

        Task InsertFireFightingSystemDetailSiteAudit(FireFightingSystemDetailSiteAuditModel objFireFightingSystemDetailSiteAudit);

        Task<List<FireFightingSystemDetailSiteAuditModel>> GetFireFightingSystemSiteAuditDetailsAsync(int Id);
    }
}
