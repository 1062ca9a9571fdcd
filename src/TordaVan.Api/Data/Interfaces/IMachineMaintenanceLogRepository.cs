/*
 * Maintenance log contract with an unfiltered GetAll, a company-scoped list, a fetch by
 * MaintenanceLogId and an insert, each answering with a ResultMessage.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IMachineMaintenanceLogRepository
    {
        Task<ResultMessage> GetAll();
        Task<ResultMessage> GetMachineMaintenanceLogDetails(int MaintenanceLogId);
        Task<ResultMessage> InsertMachineMaintenanceLog(MachineMaintenanceLogModel objMachineMaintenanceLog);
        Task<ResultMessage> GetMachineMaintenanceLogList(int companyId);
    }
}
