/*
 * Declares one async attendance report for a work order between two dates, returned in a
 * ResultMessage.
 */
using TordaVan.Api.Data.Helpers;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IEmployeeAttendanceReportRepository
    {
        Task<ResultMessage> EmployeeAttendanceReportList(int workOrderId, DateTime fromDate, DateTime toDate);
    }
}
