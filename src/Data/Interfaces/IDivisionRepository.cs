/*
 * Declares async operations over divisions: a DivisionDto list, one DivisionModel by id, insert,
 * update, delete by id, and a dropdown list filtered by natureOfWorkId.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IDivisionRepository
    {
        Task<List<DivisionDto>> GetAll();
        Task<DivisionModel> GetDivisionDetails(int divisionId);
        Task InsertDivision(DivisionModel objDivision);
        Task UpdateDivision(DivisionModel objDivision);
        Task DeleteDivision(int divisionId);
        Task<List<DivisionDropdownModel>> GetDivisionForDdl(int natureOfWorkId);
    }
}
