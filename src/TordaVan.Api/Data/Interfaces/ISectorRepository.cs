/*
 * Declares the asynchronous contract for sectors with typed results. The single read returns a
 * nullable SectorModel, and the writes return only a Task.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface ISectorRepository
    {
        Task<List<SectorModel>> GetAll();
        Task<SectorModel?> GetSectorDetails(int sectorId);
        Task InsertSector(SectorModel objSector);
        Task UpdateSector(SectorModel objSector);
        Task DeleteSector(int sectorId);

        /// <summary>
        /// Takes no arguments and returns the same model type as GetAll.
        /// </summary>
        Task<List<SectorModel>> GetSectorForDdl();
        
    }
}
