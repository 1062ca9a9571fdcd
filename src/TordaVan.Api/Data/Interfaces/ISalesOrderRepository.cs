/*
 * Declares the asynchronous contract for sales order headers: a listing by company id, reads and
 * deletes by sales order id, and inserts and updates from SalesOrderModel, with every result
 * wrapped in ResultMessage.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface ISalesOrderRepository
    {
        Task<ResultMessage> GetSalesOrderSelectForSalesInvoice(int salesOrderId);
        Task<ResultMessage> GetAll(int companyId);
        Task<ResultMessage> GetSalesOrderDetails(int salesOrderId);
        Task<ResultMessage> InsertSalesOrder(SalesOrderModel objSalesOrder);
        Task<ResultMessage> UpdateSalesOrder(SalesOrderModel objSalesOrder);
        Task<ResultMessage> DeleteSalesOrder(int salesOrderId);

        /// <summary>
        /// Unlike GetAll, this read takes no company id or other filter.
        /// </summary>
        Task<ResultMessage> GetSalesOrderForDdl();

    }
}
