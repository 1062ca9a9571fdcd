/*
 * Country contract using CountryModel for lists, single rows and writes alike; GetCountryForDdl
 * takes no filter and DeleteCountry takes a plain id.
 */
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface ICountryRepository
    {
        Task<List<CountryModel>> GetAll();
        Task<CountryModel> GetCountryDetails(int countryId);
        Task InsertCountry(CountryModel objCountry);
        Task UpdateCountry(CountryModel objCountry);
        Task DeleteCountry(int id);
        Task<List<CountryModel>> GetCountryForDdl();
    }
}
