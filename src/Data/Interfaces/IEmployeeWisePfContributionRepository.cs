/*
 * Declares one async Pf contribution report for an employee between two dates, returned in a
 * ResultMessage.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IEmployeeWisePfContributionRepository
    {
        Task<ResultMessage> EmployeeWisePfContributionReportList(DateTime fromDate, DateTime toDate, int employeeId);
    }
}
