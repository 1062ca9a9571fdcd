/*
 * Runs the unit-of-measurement endpoints in one sequence: insert two units with suffixed names,
 * read them back from the full list, by id and from the drop-down, then update one and delete it.
 * A second test sends a row without a name and expects the database error to come back as a 500
 * whose body names SqlException.
 */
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
        // Eight hex digits from a new GUID keep the names unique across runs against the same
        // database.
        string kilogram = "Kilogram " + Guid.NewGuid().ToString("N")[..8], litre = "Litre " + Guid.NewGuid().ToString("N")[..8];
        (await _client.PostJson(url, new { unitName = kilogram, unitDesc = "Mass", unitValue = 1000.5m })).EnsureSuccessStatusCode();
        (await _client.PostJson(url, new { unitName = litre, unitDesc = "Volume" })).EnsureSuccessStatusCode();

        var all = await _client.GetJson(url);
        Assert.Equal(1000.5m, all.Single("unitName", kilogram).GetProperty("unitValue").GetDecimal());
        int litreId = all.Single("unitName", litre).GetProperty("unitId").GetInt32();

        var litreRow = await _client.GetJson($"{url}/{litreId}");
        Assert.Equal("Volume", litreRow.GetProperty("unitDesc").GetString());

        (await _client.PostJson(url, new { unitId = litreId, unitName = litre + "s", unitDesc = "Volume", unitValue = 2.25m })).EnsureSuccessStatusCode();
        var updated = await _client.GetJson($"{url}/{litreId}");
        Assert.Equal(litre + "s", updated.GetProperty("unitName").GetString());
        Assert.Equal(2.25m, updated.GetProperty("unitValue").GetDecimal());

        var dropDown = await _client.GetJson($"{url}/DropDown");
        Assert.Equal(litreId, dropDown.Single("unitName", litre + "s").GetProperty("unitId").GetInt32());

        (await _client.DeleteAsync($"{url}/{litreId}")).EnsureSuccessStatusCode();
        Assert.DoesNotContain((await _client.GetJson(url)).EnumerateArray(), u => u.GetProperty("unitId").GetInt32() == litreId);
    }

    [Fact]
    public async Task ARowTheDatabaseRefusesFailsTheRequest()
    {
        // UnitName is required by the table: MariaDB refuses, the stand-in answers with an error, SqlClient throws.
        var response = await _client.PostJson("/api/UnitOfMeasurement", new { unitDesc = "no name" });
        Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
        // The exception's type name reaches the response body text.
        Assert.Contains("SqlException", await response.Content.ReadAsStringAsync());
    }
}
