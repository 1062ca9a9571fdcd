/*
 * One read keyed by deliveryNoteId, returned inside a ResultMessage.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.DataTransferObjects;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IDeliveryNoteForPrintRepository
    {
        Task<ResultMessage> GetAll(int deliveryNoteId);
    }
}
