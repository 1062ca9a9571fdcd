/*
 * Declares one async employee search by company, code, id, account number and designation,
 * returning a ResultMessage.
 */
using TordaVan.Api.Data.Helpers;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IEmployeeSearchRepository
    {
        Task<ResultMessage> EmployeeSearchList(int companyId, string empCode, int employeeId, string universalAccountNumber, int designationId);
    }
}
