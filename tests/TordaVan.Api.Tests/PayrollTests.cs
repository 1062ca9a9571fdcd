using System.Text.Json;

namespace TordaVan.Api.Tests;

public class PayrollTests : IClassFixture<ApiFactory>
{
    readonly HttpClient _client;

    public PayrollTests(ApiFactory factory) => _client = factory.CreateClient();

    // PF rates have no company and their periods may not overlap: each run works in years of its own.
    static readonly int Year = Random.Shared.Next(2200, 9000);

    static string Unique(string name) => $"{name} {Guid.NewGuid():N}"[..(name.Length + 9)];

    static int Id(JsonElement e, string property) => e.GetProperty(property).GetInt32();

    static decimal Amount(JsonElement e, string property) => e.GetProperty(property).GetDecimal();

    [Fact]
    public async Task InsertsListsUpdatesAndDeletesPfContributions()
    {
        const string url = "/api/PfContribution";
        (await _client.PostJson(url, new
        {
            pfContribution = 12m, epsContribution = 8.33m, edliContribution = 0.5m, administrativeCharge = 0.5m,
            applicableFrom = $"{Year}-01-01", applicableTo = $"{Year}-06-30",
        })).EnsureSuccessStatusCode();
        var second = await (await _client.PostJson(url, new
        {
            pfContribution = 12.5m, epsContribution = 8.33m, edliContribution = 0.5m, administrativeCharge = 0.65m,
            applicableFrom = $"{Year}-07-01", applicableTo = $"{Year}-12-31",
        })).ReadJson();
        Assert.Equal(1, Id(second, "statusCode"));

        var all = (await _client.GetJson($"{url}/List")).GetProperty("messageBody");
        var first = all.Single("applicableFromString", $"01/01/{Year}");
        Assert.Equal(12m, Amount(first, "pfContribution"));
        Assert.Equal($"30/06/{Year}", first.GetProperty("applicableToString").GetString());
        int firstId = Id(first, "contributionId");
        int secondId = Id(all.Single("applicableFromString", $"01/07/{Year}"), "contributionId");

        var detail = (await _client.GetJson($"{url}/{secondId}")).GetProperty("messageBody");
        Assert.Equal(0.65m, Amount(detail, "administrativeCharge"));
        Assert.Equal(new DateTime(Year, 12, 31), detail.GetProperty("applicableTo").GetDateTime());

        (await _client.PostJson(url, new
        {
            contributionId = secondId, pfContribution = 13m, epsContribution = 8.33m, edliContribution = 0.5m,
            administrativeCharge = 0.65m, applicableFrom = $"{Year}-07-01", applicableTo = $"{Year}-12-31",
        })).EnsureSuccessStatusCode();
        Assert.Equal(13m, Amount((await _client.GetJson($"{url}/{secondId}")).GetProperty("messageBody"), "pfContribution"));

        // A period overlapping another rate's is refused: the repository reports it as a duplicate.
        var overlap = await (await _client.PostJson(url, new
        {
            pfContribution = 10m, epsContribution = 8.33m, edliContribution = 0.5m, administrativeCharge = 0.5m,
            applicableFrom = $"{Year}-06-01", applicableTo = $"{Year}-08-31",
        })).ReadJson();
        Assert.Equal(3, Id(overlap, "statusCode"));
        Assert.Contains("Another PF contribution", overlap.GetProperty("messageBody").GetString());

        (await _client.DeleteAsync($"{url}/{firstId}")).EnsureSuccessStatusCode();
        (await _client.DeleteAsync($"{url}/{secondId}")).EnsureSuccessStatusCode();
        var left = (await _client.GetJson($"{url}/List")).GetProperty("messageBody");
        Assert.DoesNotContain(left.EnumerateArray(), c => Id(c, "contributionId") == firstId || Id(c, "contributionId") == secondId);
    }

}
