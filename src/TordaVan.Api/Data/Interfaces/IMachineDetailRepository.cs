/*
 * Detail rows under one machine: GetAll takes the parent machineId, the others a machineDetailId
 * or model.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IMachineDetailRepository
    {
        Task<List<MachineDetailDto>> GetAll(int machineId);
        Task<MachineDetailModel> GetMachineDetailDetails(int machineDetailId);
        Task InsertMachineDetail(MachineDetailModel objMachineDetail);
        Task UpdateMachineDetail(MachineDetailModel objMachineDetail);
        Task DeleteMachineDetail(int machineDetailId);
        /// <summary>
        /// Separate update path on MachineDetailModel, apart from UpdateMachineDetail.
        /// </summary>
        Task UpdateMachineDetailMPR(MachineDetailModel objMachineDetail);
    }
}
