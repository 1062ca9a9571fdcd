/*
 * Company-scoped requisition header contract; its detail rows are reached through
 * IMaterialAndMachineRequisitionDetailRepository by requisitionId.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IMaterialAndMachineRequisitionRepository
    {
        Task<List<MaterialAndMachineRequisitionDto>> GetAll(int companyId);
        Task<MaterialAndMachineRequisitionModel> GetMaterialAndMachineRequisitionDetails(int materialRequisitionId);
        /// <summary>
        /// Returns an int, unlike the other writes here, which return bare Task.
        /// </summary>
        Task<int> InsertMaterialAndMachineRequisition(MaterialAndMachineRequisitionModel objMaterialAndMachineRequisition);
        Task UpdateMaterialAndMachineRequisition(MaterialAndMachineRequisitionModel objMaterialAndMachineRequisition);
        Task DeleteMaterialAndMachineRequisition(int requisitionId);
        /// <summary>
        /// Lists requisitions for one workOrderId.
        /// </summary>
        Task<List<MaterialAndMachineRequisitionDropdownModel>> GetMaterialAndMachineRequisitionForDdl(int workOrderId);
    }
}
