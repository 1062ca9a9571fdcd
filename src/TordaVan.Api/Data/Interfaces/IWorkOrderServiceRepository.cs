/*
 * Declares work order service operations: a single WorkOrderServiceDto for a work order and type
 * pair, a model lookup by service id, and insert, update and delete by model or id.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IWorkOrderServiceRepository
    {
        Task<WorkOrderServiceDto> GetWorkOrderService(int workOrderId, int workOrderTypeId);
        Task<WorkOrderServiceModel> GetWorkOrderServiceDetails(int serviceId);
        Task InsertWorkOrderService(WorkOrderServiceModel objWorkOrderService);
        Task UpdateWorkOrderService(WorkOrderServiceModel objWorkOrderService);
        Task DeleteWorkOrderService(int serviceId);
    }
}
