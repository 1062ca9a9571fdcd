/*
 * Declares the asynchronous contract for purchase order detail rows. Lists are keyed by a purchase
 * id, while single-row reads and deletes use a detail id, and every member returns a
 * ResultMessage.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IPurchaseOrderDetailRepository
    {
        Task<ResultMessage> GetAll(int purchaseId);
        Task<ResultMessage> GetPurchaseOrderDetailDetails(int purchaseDetailId);
        /// <summary>
        /// The insert takes PurchaseOrderDetailCGSTSGSTIGSTDto while the update takes
        /// PurchaseOrderDetailModel, so a caller builds a different object for each write.
        /// </summary>
        Task<ResultMessage> InsertPurchaseOrderDetail(PurchaseOrderDetailCGSTSGSTIGSTDto objPurchaseOrderDetail);
        Task<ResultMessage> UpdatePurchaseOrderDetail(PurchaseOrderDetailModel objPurchaseOrderDetail);
        Task<ResultMessage> DeletePurchaseOrderDetail(int purchaseDetailId);
        Task<ResultMessage> GetPurchaseOrderDetailSelectForInvoice(int purchaseId);
    }
}
