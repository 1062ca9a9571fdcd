/*
 * Machine type contract: GetAll yields MachineTypeDto, fetch the model, writes bare Task;
 * GetMachineTypeForDdl lists MachineTypeDropDownModel rows for one machineGroupId.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IMachineTypeRepository
    {
        Task<List<MachineTypeDto>> GetAll();
        Task<MachineTypeModel> GetMachineTypeDetails(int machineTypeId);
        Task InsertMachineType(MachineTypeModel objMachineType);
        Task UpdateMachineType(MachineTypeModel objMachineType);
        Task DeleteMachineType(int machineTypeId);
        Task<List<MachineTypeDropDownModel>> GetMachineTypeForDdl(int machineGroupId);
    }
}
