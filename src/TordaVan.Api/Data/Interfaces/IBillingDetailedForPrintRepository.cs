/*
 * One read, keyed by billingId, returning its rows inside a ResultMessage.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IBillingDetailedForPrintRepository
    {
        Task<ResultMessage> GetAll(int billingId);
    }
}
