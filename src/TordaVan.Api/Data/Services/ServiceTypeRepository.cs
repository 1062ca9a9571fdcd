/*
 * Lets IServiceTypeRepository be resolved with no configuration, since the class has no
 * constructor parameters or fields. Each of its six members throws NotImplementedException.
 * Because the expression bodies are not async, the exception is raised at the call itself, before
 * any Task exists, so the caller's await is never reached.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Services
{
    // Registered in Startup; no controller calls a member of it yet, so none is written.
    public class ServiceTypeRepository : IServiceTypeRepository
    {
        public Task<ResultMessage> GetAll() => throw new NotImplementedException();
        public Task<ResultMessage> GetServiceTypeDetails(int serviceTypeId) => throw new NotImplementedException();
        public Task<ResultMessage> InsertServiceType(ServiceTypeModel objServiceType) => throw new NotImplementedException();
        public Task<ResultMessage> UpdateServiceType(ServiceTypeModel objServiceType) => throw new NotImplementedException();
        public Task<ResultMessage> DeleteServiceType(int serviceTypeId) => throw new NotImplementedException();
        public Task<ResultMessage> GetServiceTypeForDdl() => throw new NotImplementedException();
    }
}
