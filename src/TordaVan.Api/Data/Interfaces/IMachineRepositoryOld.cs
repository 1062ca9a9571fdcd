/*
 * Parallel machine contract on the Old types, with plural Machines method names and no company
 * filter on GetAll or GetMachinesForDdl.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IMachineRepositoryOld
    {
        Task<List<MachineDtoOld>> GetAll();
        Task<MachineModelOld> GetMachinesDetails(int machinesId);
        Task InsertMachines(MachineModelOld objMachines);
        Task UpdateMachines(MachineModelOld objMachines);
        Task DeleteMachines(int machinesId);
        Task<List<MachineDropdownModelOld>> GetMachinesForDdl();
    }
}
