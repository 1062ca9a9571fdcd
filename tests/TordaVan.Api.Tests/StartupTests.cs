/*
 * Starts the API through ApiFactory and checks that a plain values route answers and that the
 * Swagger document lists routes from several controllers.
 */
using System.Net;
using System.Text.Json;

namespace TordaVan.Api.Tests;

public class StartupTests : IClassFixture<ApiFactory>
{
    readonly HttpClient _client;

    public StartupTests(ApiFactory factory) => _client = factory.CreateClient();

    [Fact]
    public async Task ServesValuesAndTheSwaggerDocumentOfEveryController()
    {
        Assert.Equal("value", await _client.GetStringAsync("/api/Values/5"));

        var response = await _client.GetAsync("/swagger/v1/swagger.json");
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        using var document = JsonDocument.Parse(await response.Content.ReadAsStringAsync());
        // Only the path keys are collected, and the {userId} entry shows that route templates
        // appear as written, not filled in.
        var paths = document.RootElement.GetProperty("paths").EnumerateObject().Select(p => p.Name).ToList();
        Assert.Contains("/api/UnitOfMeasurement", paths);
        Assert.Contains("/api/MachineControllerOld/DropDown", paths);
        Assert.Contains("/api/QuizQuestionOption/quizHistoryList/{userId}", paths);
        Assert.Contains("/api/Users/WebAuthenticate", paths);
    }
}
