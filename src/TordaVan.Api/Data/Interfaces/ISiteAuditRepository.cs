/*
 * Declares the asynchronous contract for site audits: a typed list read, plus insert, update and
 * delete operations that return only a Task.
 */
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface ISiteAuditRepository
    {
        Task<List<SiteAuditModel>> GetAll();   
        Task InsertSiteAudit(SiteAuditModel objSiteAudit);
        Task UpdateSiteAudit(SiteAuditModel objSiteAudit);
        Task DeleteSiteAudit(int id);     
    }
}
