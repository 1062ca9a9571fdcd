/*
 * Overtime report for one work order, taking reportType, month and year, nullable from/to dates
 * and employeeId.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IOvertimeReportRepository
    {
        Task<ResultMessage> OvertimeReportList(int workOrderId, string reportType, int reportMonth, int reportYear, DateTime? fromDate, DateTime? toDate, int employeeId);
    }
}
