/*
 * Two bonus report queries, both returning a ResultMessage.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IBonusReportRepository
    {
        /// <summary>
        /// Both dates are nullable here and employeeId narrows results; the detail query below
        /// requires both dates.
        /// </summary>
        Task<ResultMessage> BonusReportList(int companyId, int workOrderId, string reportType, DateTime? fromDate, DateTime? toDate, int employeeId);
        Task<ResultMessage> BonusDetailReportList(int workOrderId, string reportType, DateTime fromDate, DateTime toDate);
    }
}
