/*
 * Declares one async report query by work order and designation, returning its outcome in a
 * ResultMessage.
 */
using TordaVan.Api.Data.Helpers;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IEmployeeAllocationReportRepository
    {
        Task<ResultMessage> EmployeeAllocationReportList(int workOrderId, int designationId);
    }
}
