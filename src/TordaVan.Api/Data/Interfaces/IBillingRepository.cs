/*
 * Billing header contract with an unfiltered GetAll and id-based fetch, insert, update and delete,
 * each answering with a ResultMessage whose StatusCode reports the outcome.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IBillingRepository
    {
        Task<ResultMessage> GetAll();
        Task<ResultMessage> GetBillingDetails(int billingId);
        Task<ResultMessage> InsertBilling(BillingModel objBilling);
        Task<ResultMessage> UpdateBilling(BillingModel objBilling);
        Task<ResultMessage> DeleteBilling(int billingId);
    }
}
