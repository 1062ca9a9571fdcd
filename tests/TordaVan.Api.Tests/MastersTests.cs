using System.Net;
using System.Text.Json;

namespace TordaVan.Api.Tests;

public class MastersTests : IClassFixture<ApiFactory>
{
    readonly HttpClient _client;

    // Names of this run, so rows left by other runs or tests never match.
    readonly string _run = Guid.NewGuid().ToString("N")[..8];

    public MastersTests(ApiFactory factory) => _client = factory.CreateClient();

    string Name(string text) => $"{text} {_run}";

    async Task Post(string url, object body) => (await _client.PostJson(url, body)).EnsureSuccessStatusCode();

    async Task Delete(string url) => (await _client.DeleteAsync(url)).EnsureSuccessStatusCode();

    static bool HasId(JsonElement list, string property, int id) =>
        list.EnumerateArray().Any(e => e.GetProperty(property).GetInt32() == id);

    [Fact]
    public async Task DocumentTypes()
    {
        const string url = "/api/DocumentType";
        await Post(url, new { documentTypeName = Name("Aadhaar"), userId = 1 });
        await Post(url, new { documentTypeName = Name("Voter card") });

        var all = await _client.GetJson(url);
        int aadhaarId = all.Single("documentTypeName", Name("Aadhaar")).GetProperty("documentTypeId").GetInt32();
        int voterId = all.Single("documentTypeName", Name("Voter card")).GetProperty("documentTypeId").GetInt32();
        Assert.Equal(Name("Aadhaar"), (await _client.GetJson($"{url}/{aadhaarId}")).GetProperty("documentTypeName").GetString());

        await Post(url, new { documentTypeId = voterId, documentTypeName = Name("Voter ID") });
        Assert.Equal(Name("Voter ID"), (await _client.GetJson($"{url}/{voterId}")).GetProperty("documentTypeName").GetString());
        Assert.Equal(voterId, (await _client.GetJson($"{url}/Dropdown")).Single("documentTypeName", Name("Voter ID"))
            .GetProperty("documentTypeId").GetInt32());

        await Delete($"{url}/{voterId}");
        Assert.False(HasId(await _client.GetJson(url), "documentTypeId", voterId));
        Assert.Equal(0, (await _client.GetJson($"{url}/{voterId}")).GetProperty("documentTypeId").GetInt32());

        // A document type needs a name: the table refuses a row without one.
        Assert.Equal(HttpStatusCode.InternalServerError, (await _client.PostJson(url, new { userId = 1 })).StatusCode);
        await Delete($"{url}/{aadhaarId}");
    }
}
