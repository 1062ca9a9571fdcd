namespace TordaVan.Api.Models
{
    // Named by IServiceTypeRepository; nothing reads or writes a member of it yet.
    public class ServiceTypeModel
    {
    }
}
