/*
 * Declares listing by service id, plus lookup, insert, update and delete, for work order service
 * details. WorkOrderServiceDetailDto is used for both reads and writes.
 */
using TordaVan.Api.DataTransferObjects;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IWorkOrderServiceDetailRepository
    {
        Task<List<WorkOrderServiceDetailDto>> GetAll(int serviceId);
        Task<WorkOrderServiceDetailDto> GetWorkOrderServiceDetails(int serviceDetailId);
        Task InsertWorkOrderServiceDetail(WorkOrderServiceDetailDto objServiceDetail);
        Task UpdateWorkOrderServiceDetail(WorkOrderServiceDetailDto objServiceDetail);
        Task DeleteWorkOrderServiceDetail(int serviceDetailId);
    }
}
