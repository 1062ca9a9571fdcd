/*
 * Declares the asynchronous contract for purchase order headers: a listing by company id, reads
 * and deletes by purchase id, and inserts and updates from PurchaseOrderModel, with each result
 * wrapped in a ResultMessage.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IPurchaseOrderRepository
    {
        Task<ResultMessage> GetPurchaseOrderSelectForInvoice(int purchaseId);
        Task<ResultMessage> GetAll(int companyId);
        Task<ResultMessage> GetPurchaseOrderDetails(int purchaseId);
        Task<ResultMessage> InsertPurchaseOrder(PurchaseOrderModel objPurchaseOrder);
        Task<ResultMessage> UpdatePurchaseOrder(PurchaseOrderModel objPurchaseOrder);
        Task<ResultMessage> DeletePurchaseOrder(int purchaseId);
        /// <summary>
        /// Unlike GetAll, this read takes no company id or other filter.
        /// </summary>
        Task<ResultMessage> GetPurchaseOrderForDdl();
    }
}
