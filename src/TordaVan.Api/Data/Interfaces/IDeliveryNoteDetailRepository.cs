/*
 * Detail rows under one delivery note: GetAll takes the parent deliveryNoteId, the other calls
 * take a deliveryNoteDetailId or model, and every result arrives in a ResultMessage.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IDeliveryNoteDetailRepository
    {
        Task<ResultMessage> GetAll(int deliveryNoteId);
        Task<ResultMessage> GetDeliveryNoteDetailDetails(int deliveryNoteDetailId);
        Task<ResultMessage> InsertDeliveryNoteDetail(DeliveryNoteDetailModel objDeliveryNoteDetail);
        Task<ResultMessage> UpdateDeliveryNoteDetail(DeliveryNoteDetailModel objDeliveryNoteDetail);
        Task<ResultMessage> DeleteDeliveryNoteDetail(int deliveryNoteDetailId);
    }
}
