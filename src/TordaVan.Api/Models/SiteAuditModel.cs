namespace TordaVan.Api.Models
{
    // Named by ISiteAuditRepository; nothing reads or writes a member of it yet.
    public class SiteAuditModel
    {
    }
}
