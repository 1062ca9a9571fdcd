/*
 * Area contract returning typed results directly, not ResultMessage; writes return bare Task, and
 * GetAreaForDdl narrows areas to one city.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IAreaRepository
    {
        Task<List<AreaDto>> GetAll();
        Task<AreaDto> GetAreaDetails(int areaId);
        Task InsertArea(AreaModel objArea);
        Task UpdateArea(AreaModel objArea);
        Task DeleteArea(int areaId);
        Task<List<AreaDropDownModel>> GetAreaForDdl(int cityId);
    }
}
