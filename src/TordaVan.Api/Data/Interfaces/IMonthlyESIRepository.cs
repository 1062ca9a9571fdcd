/*
 * One ESI report query whose filters come bundled in an EmployeeReportGetDto.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.DataTransferObjects;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IMonthlyESIRepository
    {
        Task<List<MonthlyESIDto>> EmployeeReportDetailsAsync(EmployeeReportGetDto EmployeeReportGet);
    }
}
