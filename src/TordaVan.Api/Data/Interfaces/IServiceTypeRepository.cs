/*
 * Declares the asynchronous contract for service types: an unscoped listing, reads and deletes by
 * service type id, inserts and updates from ServiceTypeModel, and GetServiceTypeForDdl, all
 * returning ResultMessage.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IServiceTypeRepository
    {
        Task<ResultMessage> GetAll();
        Task<ResultMessage> GetServiceTypeDetails(int serviceTypeId);
        Task<ResultMessage> InsertServiceType(ServiceTypeModel objServiceType);
        Task<ResultMessage> UpdateServiceType(ServiceTypeModel objServiceType);
        Task<ResultMessage> DeleteServiceType(int serviceTypeId);
        Task<ResultMessage> GetServiceTypeForDdl();
    }
}
