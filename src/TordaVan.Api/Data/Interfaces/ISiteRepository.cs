/*
 * Declares the asynchronous contract for sites. Reads return SiteDto while writes take SiteModel,
 * so the read and write shapes differ.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface ISiteRepository
    {
        Task<List<SiteDto>> GetAll();
        Task<SiteDto?> GetSiteDetails(int siteId);
        Task InsertSite(SiteModel objSite);
        Task UpdateSite(SiteModel objSite);
        Task DeleteSite(int id);
        /// <summary>
        /// Filters by party id and returns SiteModel rather than SiteDto.
        /// </summary>
        Task<List<SiteModel>> GetSiteForDdl(int partyId);
        /// <summary>
        /// Writes the QR code URL from a SiteQrCode object, separately from the full site update.
        /// </summary>
        Task UpdateQrCodeUrl(SiteQrCode objQrCode);
    }
}
