/*
 * Company-scoped delivery note contract with fetch, insert, update and delete by id, each
 * returning a ResultMessage.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IDeliveryNoteRepository
    {
        Task<ResultMessage> GetAll(int companyId);
        Task<ResultMessage> GetDeliveryNoteDetails(int deliveryNoteId);
        Task<ResultMessage> InsertDeliveryNote(DeliveryNoteModel objDeliveryNote);
        Task<ResultMessage> UpdateDeliveryNote(DeliveryNoteModel objDeliveryNote);
        Task<ResultMessage> DeleteDeliveryNote(int deliveryNoteId);
        /// <summary>
        /// Filtered by a consignee work order id, not by company.
        /// </summary>
        Task<ResultMessage> GetDeliveryNoteForDdl(int consigneeWorkOrderId);
        /// <summary>
        /// Looks data up by SiteId.
        /// </summary>
        Task<ResultMessage> GetSiteMachineData(int SiteId);
    }
}
