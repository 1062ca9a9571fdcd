/*
 * Company-scoped machine contract; GetMachineForDdl narrows by company and machineTypeId, and
 * typed results replace ResultMessage throughout.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IMachineRepository
    {
        Task<List<MachineDto>> GetAll(int companyId);
        Task<MachineModel> GetMachineDetails(int machineId);
        Task InsertMachine(MachineModel objMachine);
        Task UpdateMachine(MachineModel objMachine);
        Task DeleteMachine(int machineId);
        Task<List<MachineDropdownModel>> GetMachineForDdl(int companyId, int machineTypeId);
    }
}
