/*
 * Declares one asynchronous read that takes a purchase id and returns a ResultMessage.
 */
using TordaVan.Api.Data.Helpers;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IPurchaseOrderForPrintRepository
    {
        Task<ResultMessage> GetAll(int purchaseId);
    }
}
