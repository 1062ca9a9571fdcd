/*
 * Declares the goods and machinery lines of a work order: a list by work order and type, a
 * requisition list for a given date, lookup by id, insert, update, delete, and a separate budget
 * update. The budget update takes the same model type as the full update, so callers pick the
 * operation by method, not by payload type.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IWorkOrderGoodsAndMachineryRepository
    {
        Task<List<WorkOrderGoodsAndMachineryDto>> GetAll(int workOrderId, int workOrderTypeId);
        Task<List<MaterialAndMachineRequisitionListModel>> GetListForRequisition(int workOrderId, DateTime requisitionDate);
        Task<WorkOrderGoodsAndMachineryModel> GetWorkOrderGoodsAndMachineryDetails(int workOrderGoodsAndMachineryId);
        Task InsertWorkOrderGoodsAndMachinery(WorkOrderGoodsAndMachineryModel objWorkOrderGoodsAndMachinery);
        Task UpdatWorkOrderGoodsAndMachinery(WorkOrderGoodsAndMachineryModel objWorkOrderGoodsAndMachinery);
        Task DeleteWorkOrderGoodsAndMachinery(int workOrderGoodsAndMachineryId);
        Task UpdatWorkOrderGoodsAndMachineryBudget(WorkOrderGoodsAndMachineryModel objWorkOrderGoodsAndMachineriesUpdate);
    }
}
