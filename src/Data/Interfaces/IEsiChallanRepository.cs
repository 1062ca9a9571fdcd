/*
 * Declares one async read taking an EmployeeReportGetModel filter and returning a list of
 * EsiChallanModel rows.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IEsiChallanRepository
    {
        Task<List<EsiChallanModel>> EmployeeReportDetailsAsync(EmployeeReportGetModel EmployeeReportGet);
    }
}
