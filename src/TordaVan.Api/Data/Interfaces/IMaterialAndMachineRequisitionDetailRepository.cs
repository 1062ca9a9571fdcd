/*
 * Requisition detail contract: GetAll takes the parent requisitionId, while fetch, update and
 * delete each work on a single detail row; lists come as DTOs, single rows as the model.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IMaterialAndMachineRequisitionDetailRepository
    {
        Task<List<MaterialAndMachineRequisitionDetailDto>> GetAll(int requisitionId);
        Task<MaterialAndMachineRequisitionDetailModel> GetMaterialAndMachineRequisitionDetailDetails(int requisitionDetailIdId);
        Task InsertMaterialAndMachineRequisitionDetail(MaterialAndMachineRequisitionDetailModel objMaterialAndMachineRequisitionDetail);
        Task UpdateMaterialAndMachineRequisitionDetail(MaterialAndMachineRequisitionDetailModel objMaterialAndMachineRequisitionDetail);
        Task DeleteMaterialAndMachineRequisitionDetail(int requisitionDetailId);
        /// <summary>
        /// Also returns detail DTOs, but keyed by consigneeRequisitionId for delivery challan
        /// selection.
        /// </summary>
        Task<List<MaterialAndMachineRequisitionDetailDto>> GetMaterialandMachineDetailSelectForDeliveryChallan(int consigneeRequisitionId);
    }
}
