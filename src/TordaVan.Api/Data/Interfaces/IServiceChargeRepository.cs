/*
 * Declares the asynchronous contract for service charges: an unscoped listing, plus read, insert,
 * update and delete keyed by service charge id or ServiceChargeModel, each returning a
 * ResultMessage.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IServiceChargeRepository
    {
        Task<ResultMessage> GetAll();
        Task<ResultMessage> GetServiceChargeDetails(int serviceChargeId);
        Task<ResultMessage> InsertServiceCharge(ServiceChargeModel objServiceCharge);
        Task<ResultMessage> UpdateServiceCharge(ServiceChargeModel objServiceCharge);
        Task<ResultMessage> DeleteServiceCharge(int serviceChargeId);
    }
}
