namespace TordaVan.Api.Models
{
    public class SiteAuditModel
    {
        public int SiteAuditId { get; set; }
        public int SiteId { get; set; }
        public DateTime AuditDate { get; set; }
        public string Remarks { get; set; }
        public int UserId { get; set; }
    }
}
