/*
 * Declares the asynchronous contract for sales order detail rows. Rows are listed by sales order
 * id and read or deleted by detail id, with all results returned as ResultMessage.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface ISalesOrderDetailRepository
    {
        Task<ResultMessage> GetAll(int salesOrderId);
        Task<ResultMessage> GetSalesOrderDetailDetails(int salesDetailId);
        /// <summary>
        /// The insert takes SalesOrderDetailCGSTSGSTIGSTDto while the update takes
        /// SalesOrderDetailModel, so callers build different objects for the two writes.
        /// </summary>
        Task<ResultMessage> InsertSalesOrderDetail(SalesOrderDetailCGSTSGSTIGSTDto objSalesOrderDetail);
        Task<ResultMessage> UpdateSalesOrderDetail(SalesOrderDetailModel objSalesOrderDetail);
        Task<ResultMessage> DeleteSalesOrderDetail(int salesDetailId);
        Task<ResultMessage> GetSalesOrderDetailSelectForInvoice(int salesOrderId);
    }
}
