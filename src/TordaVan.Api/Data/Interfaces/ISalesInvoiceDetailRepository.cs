/*
 * Declares the asynchronous contract for sales invoice detail rows: a listing by sales invoice id,
 * reads by detail id, and inserts or updates from SalesInvoiceDetailModel, all returning
 * ResultMessage.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface ISalesInvoiceDetailRepository
    {
        Task<ResultMessage> GetAll(int salesInvoiceId);
        Task<ResultMessage> GetSalesInvoiceDetailDetails(int salesInvoiceDetailId);
        Task<ResultMessage> InsertSalesInvoiceDetail(SalesInvoiceDetailModel objSalesInvoiceDetail);
        Task<ResultMessage> UpdateSalesInvoiceDetail(SalesInvoiceDetailModel objSalesInvoiceDetail);
    }
}
