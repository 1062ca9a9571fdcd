/*
 * Declares an asynchronous spare parts contract with typed results: lists of SparePartsDtoOld, a
 * nullable SparePartsModelOld read, Task-only writes, and SparePartsDropdownModel entries filtered
 * by machine id.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface ISparePartsRepositoryOld
    {
        Task<List<SparePartsDtoOld>> GetAll();
        Task<SparePartsModelOld?> GetSparePartsDetails(int sparePartsId);
        Task InsertSpareParts(SparePartsModelOld objSpareParts);
        Task UpdateSpareParts(SparePartsModelOld objSpareParts);
        Task DeleteSpareParts(int sparePartsId);

        Task<List<SparePartsDropdownModel>> GetSparePartsForDdl(int machinesId);
    }
}
