/*
 * Declares one salary sheet query. It takes numeric filters plus a month and year, while
 * employeeIds is passed as a single string rather than a list.
 */
using TordaVan.Api.Data.Helpers;

namespace TordaVan.Api.Data.Interfaces
{
    public interface ISalarySheetRepository
    {
        Task<ResultMessage> SalarySheetList(string reportType, int companyId, int partyId, int siteId, int workOrderId, int natureOfWorkId, int month, int year, string employeeIds);
    }
}
