/*
 * Company PTax employee counts by slab between two required dates.
 */
using TordaVan.Api.Data.Helpers;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IPTaxTotalEmployeeCountSlabReportRepository
    {
        Task<ResultMessage> PTaxTotalEmployeeCountSlabReportList(int companyId, DateTime fromDate, DateTime toDate);
    }
}
