using System.Net;
using System.Text.Json;

namespace TordaVan.Api.Tests;

public class QuizTests : IClassFixture<ApiFactory>
{
    readonly HttpClient _client;
    readonly string _tag = Guid.NewGuid().ToString("N")[..8];

    public QuizTests(ApiFactory factory) => _client = factory.CreateClient();

    static async Task<JsonElement> Json(HttpResponseMessage response)
    {
        response.EnsureSuccessStatusCode();
        return JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;
    }

    static MultipartFormDataContent Form(byte[] pdf, params (string Name, string Value)[] fields)
    {
        var form = new MultipartFormDataContent();
        foreach (var (name, value) in fields)
            form.Add(new StringContent(value), name);
        if (pdf != null)
            form.Add(new ByteArrayContent(pdf), "pdfFile", "notes.pdf");
        return form;
    }

    // Fetches an uploaded file back over HTTP, then removes it from wwwroot (the tests run from src/).
    async Task<byte[]> FetchUpload(string url)
    {
        byte[] bytes = await _client.GetByteArrayAsync(url);
        File.Delete(Path.Combine("wwwroot", url.TrimStart('/')));
        return bytes;
    }

    [Fact]
    public async Task LibraryHoldsSubjectsSubCategoriesAndUploadedDocuments()
    {
        const string url = "/api/QuizLibraryCategory";
        string physics = $"Physics {_tag}", chemistry = $"Chemistry {_tag}";
        Assert.Equal(1, (await Json(await _client.PostJson(url, new { libSubjectName = physics, libSubjectDescription = "Mechanics", iconPath = "/icons/p.png" }))).GetProperty("statusCode").GetInt32());
        (await _client.PostJson(url, new { libSubjectName = chemistry, libSubjectDescription = "Bonds" })).EnsureSuccessStatusCode();

        var subjects = await _client.GetJson($"{url}/List");
        var physicsRow = subjects.Single("libSubjectName", physics);
        Assert.Equal("/icons/p.png", physicsRow.GetProperty("iconPath").GetString());
        Assert.Equal("Bonds", subjects.Single("libSubjectName", chemistry).GetProperty("libSubjectDescription").GetString());
        int physicsId = physicsRow.GetProperty("id").GetInt32();

        foreach (var title in new[] { "Kinematics", "Optics" })
        {
            var added = await Json(await _client.PostJson($"{url}/LibSubCategoryInsert", new { title, description = $"{title} notes", libCategoryId = physicsId }));
            Assert.Equal(1, added.GetProperty("statusCode").GetInt32());
        }
        var missingTitle = await Json(await _client.PostJson($"{url}/LibSubCategoryInsert", new { description = "untitled", libCategoryId = physicsId }));
        Assert.Equal(0, missingTitle.GetProperty("statusCode").GetInt32());

        var subCategories = await _client.GetJson($"{url}/{physicsId}");
        Assert.Equal(new[] { "Kinematics", "Optics" }, subCategories.EnumerateArray().Select(s => s.GetProperty("title").GetString()));
        Assert.Equal("Optics notes", subCategories.Single("title", "Optics").GetProperty("description").GetString());
        int detailId = subCategories.Single("title", "Kinematics").GetProperty("id").GetInt32();

        byte[] pdf = "%PDF-1.4 quiz test "u8.ToArray().Concat(Guid.NewGuid().ToByteArray()).ToArray();
        var detail = await Json(await _client.PostAsync($"{url}/LibDetailInsert",
            Form(pdf, ("title", "Lecture"), ("description", "Week one"), ("libCategoryDetailId", detailId.ToString()))));
        string lectureUrl = detail.GetProperty("documentUrl").GetString()!;
        var document = await Json(await _client.PostAsync($"{url}/LibDocumentInsert",
            Form(pdf, ("title", "Worksheet"), ("description", "Exercises"), ("categoryDetailId", detailId.ToString()))));
        string worksheetUrl = document.GetProperty("docDetails").GetString()!;
        var noPdf = await _client.PostAsync($"{url}/LibDocumentInsert", Form(null, ("title", "Empty"), ("categoryDetailId", detailId.ToString())));
        Assert.Equal(HttpStatusCode.BadRequest, noPdf.StatusCode);

        var documents = await _client.GetJson($"{url}/Document/{detailId}");
        Assert.Equal(2, documents.GetArrayLength());
        var lecture = documents.Single("title", "Lecture");
        Assert.Equal(lectureUrl, lecture.GetProperty("documentUrl").GetString());
        Assert.Equal(0, lecture.GetProperty("downloadStatus").GetInt32());
        Assert.Equal(1, lecture.GetProperty("isActive").GetInt32());
        Assert.Equal(worksheetUrl, documents.Single("title", "Worksheet").GetProperty("documentUrl").GetString());

        Assert.Equal(pdf, await FetchUpload(lectureUrl));
        Assert.Equal(pdf, await FetchUpload(worksheetUrl));
    }
}
