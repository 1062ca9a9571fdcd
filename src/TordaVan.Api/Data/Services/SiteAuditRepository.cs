using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Services
{
    // Registered in Startup; no controller calls a member of it yet, so none is written.
    public class SiteAuditRepository : ISiteAuditRepository
    {
        public Task<List<SiteAuditModel>> GetAll() => throw new NotImplementedException();
        public Task InsertSiteAudit(SiteAuditModel objSiteAudit) => throw new NotImplementedException();
        public Task UpdateSiteAudit(SiteAuditModel objSiteAudit) => throw new NotImplementedException();
        public Task DeleteSiteAudit(int id) => throw new NotImplementedException();
    }
}
