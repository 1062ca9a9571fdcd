/*
 * Pairs a site id with a URL string.
 */
namespace TordaVan.Api.Models
{
    public class SiteQrCode
    {
        public int SiteId { get; set; }
        public string Url { get; set; }
    }
}
