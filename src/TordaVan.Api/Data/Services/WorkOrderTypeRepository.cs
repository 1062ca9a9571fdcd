using TordaVan.Api.Data.Interfaces;

namespace TordaVan.Api.Data.Services
{
    // Registered in Startup; nothing calls a member of it yet.
    public class WorkOrderTypeRepository : IWorkOrderTypeRepository
    {
    }
}
