/*
 * Declares the asynchronous contract for sales invoice headers: a listing by company id, reads and
 * deletes by invoice id, and inserts or updates from SalesInvoiceModel, each returning
 * ResultMessage.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface ISalesInvoiceRepository
    {
        Task<ResultMessage> GetAll(int companyId);
        Task<ResultMessage> GetSalesInvoiceDetails(int salesInvoiceId);
        Task<ResultMessage> InsertSalesInvoice(SalesInvoiceModel objSalesInvoice);
        Task<ResultMessage> UpdateSalesInvoice(SalesInvoiceModel objSalesInvoice);
        Task<ResultMessage> DeleteSalesInvoice(int salesInvoiceId);
    }
}
