/*
 * Declares the asynchronous contract for spare parts headers, which are listed per company id and
 * read or deleted by spare parts id, with each call returning a ResultMessage.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface ISparePartsRepository
    {
        Task<ResultMessage> GetAll(int companyId);
        Task<ResultMessage> GetSparePartsDetails(int sparePartsId);
        Task<ResultMessage> InsertSpareParts(SparePartsModel objSpareParts);
        Task<ResultMessage> UpdateSpareParts(SparePartsModel objSpareParts);
        Task<ResultMessage> DeleteSpareParts(int sparePartsId);

        /// <summary>
        /// Filters by both a machine id and a company id.
        /// </summary>
        Task<ResultMessage> GetSparePartsForDdl(int machineId, int companyId);
    }
}
