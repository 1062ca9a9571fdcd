/*
 * PTax report filtered by company, state, site and work order, with reportType and month/year.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.DataTransferObjects;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IPTaxReportRepository
    {
        Task<ResultMessage> PTaxReportList(int companyId, int stateId, int siteId, int workOrderId, string reportType, int reportMonth, int reportYear);
    }
}
