using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;

namespace TordaVan.Api.Tests;

// The real Program and Startup, run from src/ as `dotnet run --project src` runs them
// (Startup reads wwwroot from the current directory).
public class ApiFactory : WebApplicationFactory<Program>
{
    public static readonly string RepositoryRoot = FindRepositoryRoot();

    readonly string _contentRoot = Path.Combine(RepositoryRoot, "src");

    public ApiFactory() => Directory.SetCurrentDirectory(_contentRoot);

    static string FindRepositoryRoot()
    {
        var root = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(root.FullName, "TordaVan.sln")))
            root = root.Parent!;
        return root.FullName;
    }

    protected override void ConfigureWebHost(IWebHostBuilder builder) => builder.UseContentRoot(_contentRoot);
}
