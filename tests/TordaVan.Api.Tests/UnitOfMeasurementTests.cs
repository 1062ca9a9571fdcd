using System.Net;

namespace TordaVan.Api.Tests;

public class UnitOfMeasurementTests : IClassFixture<ApiFactory>
{
    readonly HttpClient _client;

    public UnitOfMeasurementTests(ApiFactory factory) => _client = factory.CreateClient();

    [Fact]
    public async Task InsertsListsUpdatesAndDeletesUnits()
    {
        const string url = "/api/UnitOfMeasurement";
        (await _client.PostJson(url, new { unitName = "Kilogram", unitDesc = "Mass", unitValue = 1000.5m })).EnsureSuccessStatusCode();
        (await _client.PostJson(url, new { unitName = "Litre", unitDesc = "Volume" })).EnsureSuccessStatusCode();

        var all = await _client.GetJson(url);
        var kilogram = all.Single("unitName", "Kilogram");
        Assert.Equal(1000.5m, kilogram.GetProperty("unitValue").GetDecimal());
        int litreId = all.Single("unitName", "Litre").GetProperty("unitId").GetInt32();

        var litre = await _client.GetJson($"{url}/{litreId}");
        Assert.Equal("Volume", litre.GetProperty("unitDesc").GetString());

        (await _client.PostJson(url, new { unitId = litreId, unitName = "Litres", unitDesc = "Volume", unitValue = 2.25m })).EnsureSuccessStatusCode();
        var updated = await _client.GetJson($"{url}/{litreId}");
        Assert.Equal("Litres", updated.GetProperty("unitName").GetString());
        Assert.Equal(2.25m, updated.GetProperty("unitValue").GetDecimal());

        var dropDown = await _client.GetJson($"{url}/DropDown");
        Assert.Equal(litreId, dropDown.Single("unitName", "Litres").GetProperty("unitId").GetInt32());

        (await _client.DeleteAsync($"{url}/{litreId}")).EnsureSuccessStatusCode();
        Assert.DoesNotContain((await _client.GetJson(url)).EnumerateArray(), u => u.GetProperty("unitId").GetInt32() == litreId);
    }

    [Fact]
    public async Task ARowTheDatabaseRefusesFailsTheRequest()
    {
        // UnitName is required by the table: MariaDB refuses, the stand-in answers with an error, SqlClient throws.
        var response = await _client.PostJson("/api/UnitOfMeasurement", new { unitDesc = "no name" });
        Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
        Assert.Contains("SqlException", await response.Content.ReadAsStringAsync());
    }
}
