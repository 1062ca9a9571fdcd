/*
 * Declares one async read that looks up an employee profile by an email address string.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IEmployeeProfileForMobileRepository
    {
        Task<EmployeeProfileForMobileDto> GetEmployeeProfileDetails(string emailId);

    }
}
