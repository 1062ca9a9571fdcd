/*
 * Declares the asynchronous contract for spare parts detail rows. Rows are listed by spare parts
 * id and read or deleted by detail id, with inserts and updates from SparePartsDetailModel, all
 * returning ResultMessage.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface ISparePartsDetailRepository
    {
        Task<ResultMessage> GetAll(int sparePartsId);
        Task<ResultMessage> GetSparePartsDetailDetails(int sparePartsDetailId);
        Task<ResultMessage> InsertSparePartsDetail(SparePartsDetailModel objSparePartsDetail);
        Task<ResultMessage> UpdateSparePartsDetail(SparePartsDetailModel objSparePartsDetail);
        Task<ResultMessage> DeleteSparePartsDetail(int sparePartsDetailId);
    }
}
