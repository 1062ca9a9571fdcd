/*
 * City contract returning CityDto and CityDropDownModel directly; writes return bare Task, and
 * GetCityForDdl lists the cities of one state.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface ICityRepository
    {
        Task<List<CityDto>> GetAll();
        Task<CityDto> GetCityDetails(int cityId);
        Task InsertCity(CityModel objCity);
        Task UpdateCity(CityModel objCity);
        Task DeleteCity(int cityId);
        Task<List<CityDropDownModel>> GetCityForDdl(int stateId);
    }
}
