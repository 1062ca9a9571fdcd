using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;

namespace TordaVan.Api.Tests;

// The real Program and Startup, run from src/ as `dotnet run --project src` runs them
// (Startup reads wwwroot from the current directory).
public class ApiFactory : WebApplicationFactory<Program>
{
    readonly string _contentRoot;

    public ApiFactory()
    {
        var root = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(root.FullName, "TordaVan.sln")))
            root = root.Parent!;
        _contentRoot = Path.Combine(root.FullName, "src");
        Directory.SetCurrentDirectory(_contentRoot);
    }

    protected override void ConfigureWebHost(IWebHostBuilder builder) => builder.UseContentRoot(_contentRoot);
}
