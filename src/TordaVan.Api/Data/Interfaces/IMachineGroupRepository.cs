/*
 * Machine group contract: MachineGroupModel for lists, fetch and writes; GetMachineGroupForDdl
 * returns MachineGroupDropDownModel rows without any filter.
 */
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IMachineGroupRepository
    {
        Task<List<MachineGroupModel>> GetAll();
        Task<MachineGroupModel> GetMachineGroupDetails(int machineGroupId);
        Task InsertMachineGroup(MachineGroupModel objMachineGroup);
        Task UpdateMachineGroup(MachineGroupModel objMachineGroup);
        Task DeleteMachineGroup(int machineGroupId);
        Task<List<MachineGroupDropDownModel>> GetMachineGroupForDdl();
    }
}
