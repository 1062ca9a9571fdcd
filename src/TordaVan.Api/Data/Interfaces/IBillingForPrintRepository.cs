/*
 * Single read keyed by billingId, wrapped in a ResultMessage.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.DataTransferObjects;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IBillingForPrintRepository
    {
        Task<ResultMessage> GetAll(int billingId);
    }
}
