/*
 * Muster roll report for one work order between two required dates.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.DataTransferObjects;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IMusterRollReportRepository
    {
        Task<ResultMessage> MusterRollReportList(int workOrderId, DateTime fromDate, DateTime toDate);
    }
}
