namespace TordaVan.Api.Data.Interfaces
{
    // Registered in Startup; nothing calls a member of it yet.
    public interface IYearRepository
    {
    }
}
