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

    // Registers a user with a mobile number of this run and gives that number.
    async Task<string> Register(string name, string password, string state)
    {
        string mobile = "9" + Random.Shared.NextInt64(100_000_000, 999_999_999);
        var registered = await Json(await _client.PostJson("/api/QuizUserRegisteration",
            new { userName = name, mobileno = mobile, emailid = $"{name.ToLower()}@quiz.test", password, token = "first", devicetype = "android", profilePic = $"/pics/{name}.png", state }));
        Assert.Equal(1, registered.GetProperty("status").GetInt32());
        return mobile;
    }

    [Fact]
    public async Task RegisteredUsersAreListedAndANoPasswordRegistrationFails()
    {
        string ashaMobile = await Register($"Asha{_tag}", "secret-1", "Goa");
        string raviMobile = await Register($"Ravi{_tag}", "secret-2", "Kerala");

        var users = (await _client.GetJson("/api/QuizLogin/UserList")).GetProperty("data");
        var asha = users.Single("mobileno", ashaMobile);
        Assert.Equal($"Asha{_tag}", asha.GetProperty("userName").GetString());
        Assert.Equal($"asha{_tag}@quiz.test", asha.GetProperty("emailid").GetString());
        Assert.Equal("/pics/Asha" + _tag + ".png", asha.GetProperty("profilepic").GetString());
        Assert.Equal("Goa", asha.GetProperty("state").GetString());
        Assert.Equal(128, asha.GetProperty("password").GetString()!.Length); // stored as a SHA-512 hash, not as typed
        Assert.Equal(1, asha.GetProperty("isActive").GetInt32());
        Assert.Equal(0, asha.GetProperty("isAdmin").GetInt32());
        Assert.Equal("Kerala", users.Single("mobileno", raviMobile).GetProperty("state").GetString());

        var noPassword = await Json(await _client.PostJson("/api/QuizUserRegisteration", new { userName = $"NoPassword{_tag}", mobileno = "9000000000" }));
        Assert.Equal(0, noPassword.GetProperty("status").GetInt32());
        Assert.DoesNotContain((await _client.GetJson("/api/QuizLogin/UserList")).GetProperty("data").EnumerateArray(),
            u => u.GetProperty("userName").GetString() == $"NoPassword{_tag}");
    }

    [Fact]
    public async Task UsersLogInWithTheirPasswordAndDeactivatedUsersLeaveTheCount()
    {
        string ashaMobile = await Register($"Asha{_tag}", "secret-1", "Goa");
        string raviMobile = await Register($"Ravi{_tag}", "secret-2", "Kerala");

        var login = await _client.GetJson($"/api/QuizLogin?mobileno={ashaMobile}&Password=secret-1&token=device-2");
        Assert.Equal(1, login.GetProperty("status").GetInt32());
        var user = login.GetProperty("quizLogin").GetProperty("value");
        Assert.Equal($"Asha{_tag}", user.GetProperty("userName").GetString());
        Assert.Equal("device-2", user.GetProperty("token").GetString());
        int ashaId = user.GetProperty("id").GetInt32();

        var wrong = await _client.GetJson($"/api/QuizLogin?mobileno={ashaMobile}&Password=secret-2");
        Assert.Equal(0, wrong.GetProperty("status").GetInt32());
        Assert.Equal(0, wrong.GetProperty("quizLogin").GetProperty("value").GetProperty("id").GetInt32());
        Assert.Equal("No Record Found", (await _client.GetJson("/api/QuizLogin")).GetProperty("message").GetString());

        async Task<(JsonElement Counts, JsonElement Users)> Read() =>
            ((await _client.GetJson("/api/QuizLogin/count")).GetProperty("data").GetProperty("value"),
             (await _client.GetJson("/api/QuizLogin/UserList")).GetProperty("data"));

        var (before, users) = await Read();
        Assert.Equal("device-2", users.Single("id", ashaId.ToString()).GetProperty("token").GetString());
        Assert.Equal(users.EnumerateArray().Count(u => u.GetProperty("isActive").GetInt32() == 1), before.GetProperty("userCount").GetInt32());
        Assert.Equal((await _client.GetJson("/api/QuizLibraryCategory/List")).GetArrayLength(), before.GetProperty("subjectCategoryCount").GetInt32());

        (await _client.PutAsync($"/api/QuizLogin/Deactivate/{ashaId}", null)).EnsureSuccessStatusCode();
        var (after, usersAfter) = await Read();
        Assert.Equal(0, usersAfter.Single("id", ashaId.ToString()).GetProperty("isActive").GetInt32());
        Assert.Equal(1, usersAfter.Single("mobileno", raviMobile).GetProperty("isActive").GetInt32());
        Assert.Equal(before.GetProperty("userCount").GetInt32() - 1, after.GetProperty("userCount").GetInt32());
    }
}
