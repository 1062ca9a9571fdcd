/*
 * District contract: GetAll yields DistrictDto, fetch and GetDistrictForDdl yield DistrictModel,
 * writes return bare Task, and the Ddl list is filtered by stateId.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IDistrictRepository
    {
        Task<List<DistrictDto>> GetAll();
        Task<DistrictModel> GetDistrictDetails(int districtId);
        Task InsertDistrict(DistrictModel objDistrict);
        Task UpdateDistrict(DistrictModel objDistrict);
        Task DeleteDistrict(int districtId);
        Task<List<DistrictModel>> GetDistrictForDdl(int stateId);
    }
}
