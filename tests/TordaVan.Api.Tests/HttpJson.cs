/*
 * Extension helpers that let the API tests send requests and read response bodies as JSON
 * elements. GetJson and ReadJson parse the whole body and return its root, and Single picks out
 * the one array row whose property text equals a given value.
 */
using System.Net.Http.Json;
using System.Text.Json;

namespace TordaVan.Api.Tests;

static class HttpJson
{
    public static async Task<JsonElement> GetJson(this HttpClient client, string url)
    {
        var response = await client.GetAsync(url);
        // A non-success status throws here, so a failed call ends the test before any body is
        // parsed.
        response.EnsureSuccessStatusCode();
        return JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;
    }

    public static async Task<JsonElement> ReadJson(this HttpResponseMessage response) =>
        JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;

    public static async Task<HttpResponseMessage> PostJson(this HttpClient client, string url, object body) =>
        await client.PostAsJsonAsync(url, body);

    // The one row of a list whose property has that value.
    public static JsonElement Single(this JsonElement list, string property, string value) =>
        list.EnumerateArray().Single(e => e.GetProperty(property).ToString() == value);
}
