/*
 * Declares work order create, read, update and delete scoped by company, where the insert hands
 * back an int to the caller. It also declares a drop-down list by site id and the manpower
 * requisition rows of one work order.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IWorkOrderRepository
    {
        Task<List<WorkOrderDto>> GetAll(int companyId);
        Task<WorkOrderModel> GetWorkOrderDetails(int workOrderId);
        Task<int> InsertWorkOrder(WorkOrderModel objWorkOrder);
        Task UpdateWorkOrder(WorkOrderModel objWorkOrder);
        Task DeleteWorkOrder(int workOrderId);
        Task<List<WorkOrderDropdownModel>> GetWorkOrderForDdl(int siteId);
        Task<List<WorkOrderManpowerRequisitionModel>> GetWorkOrderManpowerRequisition(int workorderId);
    }
}
