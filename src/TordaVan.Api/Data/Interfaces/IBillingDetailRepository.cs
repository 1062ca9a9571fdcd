/*
 * Contract for detail lines under one billing record: GetAll takes the parent billingId, while
 * fetch and delete take a billingDetailsId; every call returns a ResultMessage.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IBillingDetailRepository
    {
        Task<ResultMessage> GetAll(int billingId);
        Task<ResultMessage> GetBillingDetailDetails(int billingDetailsId);
        Task<ResultMessage> InsertBillingDetail(BillingDetailModel objBillingDetail);
        Task<ResultMessage> UpdateBillingDetail(BillingDetailModel objBillingDetail);
        Task<ResultMessage> DeleteBillingDetail(int billingDetailsId);
    }
}
