/*
 * Declares async operations on fire fighting system site audits and their detail rows.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IFireFightingSystemSiteAuditRepository
    {
        Task<List<FireFightingSystemSiteAuditModel>> GetFireFightingSystemSiteAuditDetailsAsync(FireFightingSystemDetailSiteAuditGetModel FireFightingSystemDetailSiteAuditGet);
        /// <summary>
        /// The parent audit insert returns an int, while the detail insert returns no result.
        /// </summary>
        Task<int> InsertFireFightingSystemSiteAudit(FireFightingSystemSiteAuditModel objFireFightingSystemSiteAudit);

        Task InsertFireFightingSystemDetailSiteAudit(FireFightingSystemDetailSiteAuditModel objFireFightingSystemDetailSiteAudit);

        /// <summary>
        /// This overload shares its name with the filter-model read but takes an int id and returns
        /// detail models.
        /// </summary>
        Task<List<FireFightingSystemDetailSiteAuditModel>> GetFireFightingSystemSiteAuditDetailsAsync(int Id);
    }
}
