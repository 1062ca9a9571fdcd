namespace TordaVan.Api.Data.Helpers
{
    // Bound to the "AppSettings" section of appsettings.json.
    public class AppSettings
    {
        public string Secret { get; set; }
    }
}
