/*
 * Declares one asynchronous read that takes a sales invoice id and returns a ResultMessage.
 */
using TordaVan.Api.Data.Helpers;

namespace TordaVan.Api.Data.Interfaces
{
    public interface ISalesInvoiceForPrintRepository
    {
        Task<ResultMessage> GetAll(int salesInvoiceId);
    }
}
