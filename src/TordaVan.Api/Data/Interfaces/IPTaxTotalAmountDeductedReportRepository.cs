/*
 * Company PTax deduction totals between two required dates, via a ResultMessage.
 */
using TordaVan.Api.Data.Helpers;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IPTaxTotalAmountDeductedReportRepository
    {
        Task<ResultMessage> PTaxTotalAmountDeductedReportList(int companyId, DateTime fromDate, DateTime toDate);
    }
}
