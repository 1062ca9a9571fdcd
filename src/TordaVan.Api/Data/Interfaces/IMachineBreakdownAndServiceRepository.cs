/*
 * Breakdown and service contract whose reads and update return a ResultMessage.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IMachineBreakdownAndServiceRepository
    {
        Task<ResultMessage> GetAll();
        Task<ResultMessage> GetMachineBreakdownAndService(int BreakdownAndServiceId);
        /// <summary>
        /// Unlike the update, insert returns a bare Task, so its outcome is not reported through a
        /// ResultMessage.
        /// </summary>
        Task InsertMachineBreakdownAndService(MachineBreakdownAndServiceModel objMachineBreakdownAndService);
        Task<ResultMessage> UpdateMachineBreakdownAndService(MachineBreakdownAndServiceModel objMachineBreakdownAndService);
        Task<ResultMessage> GetMachineBreakdownAndServiceList(int companyId);
    }
}
