/*
 * Integration tests drive the quiz API over HTTP through a client from the shared ApiFactory
 * fixture, covering the document library, registration and login, questions and quiz history. Each
 * test instance gets a random eight-character tag that is folded into names and titles so that its
 * rows can be found by value among rows made by other tests. Responses are read as raw JsonElement
 * trees through Json, which fails first on a non-success status, and multipart bodies come from
 * Form. Later steps look rows up by the ids that earlier calls return, so the order of calls
 * inside each test matters.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;

namespace TordaVan.Api.Tests;

/// <summary>
/// xUnit builds one ApiFactory for all tests in the class but a new QuizTests for each test, so
/// each test gets its own _tag and client.
/// </summary>
public class QuizTests : IClassFixture<ApiFactory>
{
    readonly HttpClient _client;
    /// <summary>
    /// Takes the first eight hex digits of a GUID in N format (no dashes), so names stay short but
    /// differ between tests.
    /// </summary>
    readonly string _tag = Guid.NewGuid().ToString("N")[..8];

    public QuizTests(ApiFactory factory) => _client = factory.CreateClient();

    static async Task<JsonElement> Json(HttpResponseMessage response)
    {
        // Throws on any non-success status before parsing, so a test that goes through Json fails
        // at the HTTP step rather than on a missing property.
        response.EnsureSuccessStatusCode();
        return JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;
    }

    /// <summary>
    /// Adds each text field under its name, then the bytes as part pdfFile named notes.pdf; a null
    /// pdf leaves the file part out, which the no-PDF case below relies on.
    /// </summary>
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
        // The leading slash is trimmed so that Path.Combine treats the URL as relative, e.g.
        // /uploads/a.pdf becomes wwwroot/uploads/a.pdf; the delete comes after the GET, so the
        // file must still exist when it is fetched.
        File.Delete(Path.Combine("wwwroot", url.TrimStart('/')));
        return bytes;
    }

    [Fact]
    public async Task LibraryHoldsSubjectsSubCategoriesAndUploadedDocuments()
    {
        const string url = "/api/QuizLibraryCategory";
        string physics = $"Physics {_tag}", chemistry = $"Chemistry {_tag}";
        // Library endpoints report success as statusCode 1 in the body; the icon path sent here is
        // checked later against the list.
        Assert.Equal(1, (await Json(await _client.PostJson(url, new { libSubjectName = physics, libSubjectDescription = "Mechanics", iconPath = "/icons/p.png" }))).GetProperty("statusCode").GetInt32());
        (await _client.PostJson(url, new { libSubjectName = chemistry, libSubjectDescription = "Bonds" })).EnsureSuccessStatusCode();

        // The list holds every subject in the store, so rows are picked by their tagged names
        // rather than by position.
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
        // Leaving out the title makes the insert answer statusCode 0 while the HTTP call itself
        // succeeds, since Json would throw otherwise.
        var missingTitle = await Json(await _client.PostJson($"{url}/LibSubCategoryInsert", new { description = "untitled", libCategoryId = physicsId }));
        Assert.Equal(0, missingTitle.GetProperty("statusCode").GetInt32());

        var subCategories = await _client.GetJson($"{url}/{physicsId}");
        // The sub-categories come back in insert order, and the untitled one is absent.
        Assert.Equal(new[] { "Kinematics", "Optics" }, subCategories.EnumerateArray().Select(s => s.GetProperty("title").GetString()));
        Assert.Equal("Optics notes", subCategories.Single("title", "Optics").GetProperty("description").GetString());
        int detailId = subCategories.Single("title", "Kinematics").GetProperty("id").GetInt32();

        // A %PDF-1.4 header followed by the 16 bytes of a new GUID, so each upload has content
        // that can be matched byte for byte after fetching.
        byte[] pdf = "%PDF-1.4 quiz test "u8.ToArray().Concat(Guid.NewGuid().ToByteArray()).ToArray();
        // LibDetailInsert takes libCategoryDetailId and answers the stored path as documentUrl,
        // while LibDocumentInsert below takes categoryDetailId and answers it as docDetails.
        var detail = await Json(await _client.PostAsync($"{url}/LibDetailInsert",
            Form(pdf, ("title", "Lecture"), ("description", "Week one"), ("libCategoryDetailId", detailId.ToString()))));
        string lectureUrl = detail.GetProperty("documentUrl").GetString()!;
        var document = await Json(await _client.PostAsync($"{url}/LibDocumentInsert",
            Form(pdf, ("title", "Worksheet"), ("description", "Exercises"), ("categoryDetailId", detailId.ToString()))));
        string worksheetUrl = document.GetProperty("docDetails").GetString()!;
        // With no file part the endpoint answers HTTP 400 instead of a statusCode in the body, so
        // the raw response is checked.
        var noPdf = await _client.PostAsync($"{url}/LibDocumentInsert", Form(null, ("title", "Empty"), ("categoryDetailId", detailId.ToString())));
        Assert.Equal(HttpStatusCode.BadRequest, noPdf.StatusCode);
        // A file that is not a PDF is refused and not listed.
        var notes = new MultipartFormDataContent { { new StringContent("Notes"), "title" },
            { new StringContent(detailId.ToString()), "libCategoryDetailId" }, { new ByteArrayContent(pdf), "pdfFile", "notes.txt" } };
        // The bytes match the accepted uploads; this part is named notes.txt and no description is
        // sent.
        Assert.Equal(0, (await Json(await _client.PostAsync($"{url}/LibDetailInsert", notes))).GetProperty("statusCode").GetInt32());

        var documents = await _client.GetJson($"{url}/Document/{detailId}");
        // There are exactly two documents, the lecture and the worksheet; the refused .txt and the
        // no-PDF attempt add nothing.
        Assert.Equal(2, documents.GetArrayLength());
        var lecture = documents.Single("title", "Lecture");
        Assert.Equal(lectureUrl, lecture.GetProperty("documentUrl").GetString());
        // A new document starts with downloadStatus 0 and isActive 1.
        Assert.Equal(0, lecture.GetProperty("downloadStatus").GetInt32());
        Assert.Equal(1, lecture.GetProperty("isActive").GetInt32());
        // The worksheet, added through LibDocumentInsert, is listed under the same documentUrl
        // field as the lecture.
        Assert.Equal(worksheetUrl, documents.Single("title", "Worksheet").GetProperty("documentUrl").GetString());

        // The served bytes must equal the uploaded ones; FetchUpload also removes both files from
        // wwwroot.
        Assert.Equal(pdf, await FetchUpload(lectureUrl));
        Assert.Equal(pdf, await FetchUpload(worksheetUrl));
    }

    // Registers a user with a mobile number of this run and gives that number.
    async Task<string> Register(string name, string password, string state)
    {
        // A 9 followed by NextInt64(100000000, 999999999) gives a ten-digit number from 9100000000
        // to 9999999998, since the upper bound is exclusive.
        string mobile = "9" + Random.Shared.NextInt64(100_000_000, 999_999_999);
        // The device token starts as first; the login test later shows it replaced.
        var registered = await Json(await _client.PostJson("/api/QuizUserRegisteration",
            new { userName = name, mobileno = mobile, emailid = $"{name.ToLower()}@quiz.test", password, token = "first", devicetype = "android", profilePic = $"/pics/{name}.png", state }));
        // User endpoints report success as status, not statusCode as the library endpoints do.
        Assert.Equal(1, registered.GetProperty("status").GetInt32());
        return mobile;
    }

    [Fact]
    public async Task RegisteredUsersAreListedAndANoPasswordRegistrationFails()
    {
        string ashaMobile = await Register($"Asha{_tag}", "secret-1", "Goa");
        string raviMobile = await Register($"Ravi{_tag}", "secret-2", "Kerala");

        // The user list wraps its array in a data property.
        var users = (await _client.GetJson("/api/QuizLogin/UserList")).GetProperty("data");
        var asha = users.Single("mobileno", ashaMobile);
        Assert.Equal($"Asha{_tag}", asha.GetProperty("userName").GetString());
        Assert.Equal($"asha{_tag}@quiz.test", asha.GetProperty("emailid").GetString());
        // The response field is profilepic in lower case, though the request sent profilePic.
        Assert.Equal("/pics/Asha" + _tag + ".png", asha.GetProperty("profilepic").GetString());
        Assert.Equal("Goa", asha.GetProperty("state").GetString());
        Assert.Equal(128, asha.GetProperty("password").GetString()!.Length); // stored as a SHA-512 hash, not as typed
        Assert.Equal(1, asha.GetProperty("isActive").GetInt32());
        // A new registration is active and not an admin.
        Assert.Equal(0, asha.GetProperty("isAdmin").GetInt32());
        Assert.Equal("Kerala", users.Single("mobileno", raviMobile).GetProperty("state").GetString());

        // Only userName and mobileno are sent; 9000000000 lies outside Register's range of
        // 9100000000 to 9999999998, so it cannot clash with a registered user.
        var noPassword = await Json(await _client.PostJson("/api/QuizUserRegisteration", new { userName = $"NoPassword{_tag}", mobileno = "9000000000" }));
        Assert.Equal(0, noPassword.GetProperty("status").GetInt32());
        // The list is checked as well, so a failed registration must leave no row behind.
        Assert.DoesNotContain((await _client.GetJson("/api/QuizLogin/UserList")).GetProperty("data").EnumerateArray(),
            u => u.GetProperty("userName").GetString() == $"NoPassword{_tag}");
    }

    [Fact]
    public async Task UsersLogInWithTheirPasswordAndDeactivatedUsersLeaveTheCount()
    {
        string ashaMobile = await Register($"Asha{_tag}", "secret-1", "Goa");
        string raviMobile = await Register($"Ravi{_tag}", "secret-2", "Kerala");

        // Login takes form-encoded fields, not JSON; a field not passed is left out of the
        // dictionary entirely.
        async Task<JsonElement> LogIn(params (string Name, string Value)[] fields) =>
            await Json(await _client.PostAsync("/api/QuizLogin", new FormUrlEncodedContent(fields.ToDictionary(f => f.Name, f => f.Value))));
        // Logging in with token device-2 replaces the registration token, as the user list read
        // further down shows.
        var login = await LogIn(("mobileno", ashaMobile), ("Password", "secret-1"), ("token", "device-2"));
        Assert.Equal(1, login.GetProperty("status").GetInt32());
        var user = login.GetProperty("quizLogin").GetProperty("value");
        Assert.Equal($"Asha{_tag}", user.GetProperty("userName").GetString());
        Assert.Equal("device-2", user.GetProperty("token").GetString());
        int ashaId = user.GetProperty("id").GetInt32();

        var wrong = await LogIn(("mobileno", ashaMobile), ("Password", "secret-2"));
        Assert.Equal(0, wrong.GetProperty("status").GetInt32());
        // A wrong password still returns HTTP success, with status 0 and an empty user whose id is
        // 0.
        Assert.Equal(0, wrong.GetProperty("quizLogin").GetProperty("value").GetProperty("id").GetInt32());
        // Sending no fields and sending a mobile number without a password both give the message
        // No Record Found.
        Assert.Equal("No Record Found", (await LogIn()).GetProperty("message").GetString());
        Assert.Equal("No Record Found", (await LogIn(("mobileno", ashaMobile))).GetProperty("message").GetString());
        Assert.False((await _client.GetAsync($"/api/QuizLogin?mobileno={ashaMobile}&Password=secret-1")).IsSuccessStatusCode); // no password in a URL

        async Task<(JsonElement Counts, JsonElement Users)> Read() =>
            ((await _client.GetJson("/api/QuizLogin/count")).GetProperty("data").GetProperty("value"),
             (await _client.GetJson("/api/QuizLogin/UserList")).GetProperty("data"));

        var (before, users) = await Read();
        Assert.Equal("device-2", users.Single("id", ashaId.ToString()).GetProperty("token").GetString());
        // userCount equals the number of users in the list with isActive 1, so inactive users left
        // by other tests are not counted.
        Assert.Equal(users.EnumerateArray().Count(u => u.GetProperty("isActive").GetInt32() == 1), before.GetProperty("userCount").GetInt32());
        // subjectCategoryCount matches the length of the subject list.
        Assert.Equal((await _client.GetJson("/api/QuizLibraryCategory/List")).GetArrayLength(), before.GetProperty("subjectCategoryCount").GetInt32());

        (await _client.PutAsync($"/api/QuizLogin/Deactivate/{ashaId}", null)).EnsureSuccessStatusCode();
        var (after, usersAfter) = await Read();
        // Deactivation clears isActive for that user only; Ravi stays active.
        Assert.Equal(0, usersAfter.Single("id", ashaId.ToString()).GetProperty("isActive").GetInt32());
        Assert.Equal(1, usersAfter.Single("mobileno", raviMobile).GetProperty("isActive").GetInt32());
        // xUnit runs the tests of one class one at a time, so no other test here changes the users
        // between the two reads and the drop is exactly one.
        Assert.Equal(before.GetProperty("userCount").GetInt32() - 1, after.GetProperty("userCount").GetInt32());
    }

    // Quizzes are written by no job: the test puts them in.
    int NewQuiz(string title) => Db.Insert($"INSERT INTO selsanix_quiz.Quiz (quizTitle, categoryId) VALUES ('{title} {_tag}', 1)");

    /// <summary>
    /// The quiz id goes in as categoryId, optionA is always the correct answer and options B to D
    /// are fixed, and the call must answer status 1.
    /// </summary>
    async Task AddQuestion(int quizId, string question, string answer) =>
        Assert.Equal(1, (await Json(await _client.PostJson("/api/QuizQuestionOption/QuestionOptionInsert",
            new { categoryId = quizId, question, optionA = answer, optionB = "0", optionC = "-1", optionD = "1000", correctAnswer = answer }))).GetProperty("status").GetInt32());

    [Fact]
    public async Task QuestionsAreAddedUpdatedDeactivatedAndDeleted()
    {
        int quizId = NewQuiz("Arithmetic");
        await AddQuestion(quizId, "2 + 2?", "4");
        await AddQuestion(quizId, "3 x 3?", "9");

        string list = $"/api/QuizQuestionAnswer/{quizId}";
        var questions = await _client.GetJson(list);
        var sum = questions.Single("question", "2 + 2?");
        Assert.Equal("4", sum.GetProperty("correctAnswer").GetString());
        Assert.Equal("1000", sum.GetProperty("optionD").GetString());
        Assert.Equal(1, sum.GetProperty("isActive").GetInt32());
        int sumId = sum.GetProperty("id").GetInt32();
        int productId = questions.Single("question", "3 x 3?").GetProperty("id").GetInt32();

        // Only options A and B are sent; optionC reads back as an empty string afterwards, so an
        // update clears options it is not given rather than keeping them.
        var updated = await Json(await _client.PutAsJsonAsync("/api/QuizQuestionOption/QuestionOptionUpdate",
            new { id = productId, categoryId = quizId, question = "3 x 4?", optionA = "12", optionB = "7", correctAnswer = "12" }));
        Assert.Equal(1, updated.GetProperty("status").GetInt32());
        (await _client.PutAsync($"/api/QuizQuestionOption/Deactivate/{sumId}", null)).EnsureSuccessStatusCode();

        // A deactivated question is still listed, now with isActive 0.
        questions = await _client.GetJson(list);
        var product = questions.Single("id", productId.ToString());
        Assert.Equal("3 x 4?", product.GetProperty("question").GetString());
        Assert.Equal("12", product.GetProperty("correctAnswer").GetString());
        Assert.Equal("", product.GetProperty("optionC").GetString());
        Assert.Equal(0, questions.Single("id", sumId.ToString()).GetProperty("isActive").GetInt32());
        Assert.Equal(1, product.GetProperty("isActive").GetInt32());

        (await _client.DeleteAsync($"/api/QuizQuestionOption/DeleteQuestionOption/{productId}")).EnsureSuccessStatusCode();
        // After the delete only the deactivated question remains, so deactivating keeps a row and
        // deleting removes it.
        Assert.Equal(new[] { sumId }, (await _client.GetJson(list)).EnumerateArray().Select(q => q.GetProperty("id").GetInt32()));
    }

    [Fact]
    public async Task QuestionsAreListedByTheirOwnQuizOnly()
    {
        int history = NewQuiz("History"), geography = NewQuiz("Geography");
        await AddQuestion(history, "Year of the first moon landing?", "1969");
        await AddQuestion(history, "Year the Berlin Wall fell?", "1989");
        await AddQuestion(geography, "Longest river?", "Nile");

        var historyQuestions = await _client.GetJson($"/api/QuizQuestionAnswer/{history}");
        // Questions come back in insert order, and every row carries the id of its own quiz as
        // categoryId.
        Assert.Equal(new[] { "1969", "1989" }, historyQuestions.EnumerateArray().Select(q => q.GetProperty("correctAnswer").GetString()));
        Assert.All(historyQuestions.EnumerateArray(), q => Assert.Equal(history, q.GetProperty("categoryId").GetInt32()));
        Assert.Equal("Nile", (await _client.GetJson($"/api/QuizQuestionAnswer/{geography}")).Single("question", "Longest river?").GetProperty("correctAnswer").GetString());
        // A quiz with no questions gives an empty array.
        Assert.Equal(0, (await _client.GetJson($"/api/QuizQuestionAnswer/{NewQuiz("Empty")}")).GetArrayLength());
    }

    [Fact]
    public async Task QuizResultsAreListedPerUserNewestFirstWithTheQuizTitle()
    {
        string mobile = await Register($"Meera{_tag}", "secret-3", "Assam");
        // The new user's id is found through the user list by the mobile number Register returned.
        int userId = (await _client.GetJson("/api/QuizLogin/UserList")).GetProperty("data").Single("mobileno", mobile).GetProperty("id").GetInt32();
        int algebra = NewQuiz("Algebra"), botany = NewQuiz("Botany");

        // The score is correct × 10, e.g. 7 right answers out of 10 gives 70.
        foreach (var (quiz, correct) in new[] { (algebra, 7), (botany, 10) })
        {
            var saved = await Json(await _client.PostJson("/api/QuizQuestionOption/QuizHistoryInsert",
                new { userId, categoryId = quiz, totalQuestions = 10, correctAnswers = correct, score = correct * 10 }));
            Assert.Equal(1, saved.GetProperty("status").GetInt32());
        }

        var results = await _client.GetJson($"/api/QuizQuestionOption/quizHistoryList/{userId}");
        // Botany was saved second and is listed first, so the newest attempts come first, and each
        // title carries its quiz's tag.
        Assert.Equal(new[] { $"Botany {_tag}", $"Algebra {_tag}" }, results.EnumerateArray().Select(r => r.GetProperty("quizTitle").GetString()));
        var first = results.Single("categoryId", algebra.ToString());
        Assert.Equal(userId, first.GetProperty("userId").GetInt32());
        Assert.Equal(7, first.GetProperty("correctAnswers").GetInt32());
        Assert.Equal(70, first.GetProperty("score").GetInt32());
        Assert.Equal(10, first.GetProperty("totalQuestions").GetInt32());
        // attemptDate is stamped by the server; the one-hour window on either side of local now
        // allows for the server's own clock.
        Assert.InRange(first.GetProperty("attemptDate").GetDateTime(), DateTime.Now.AddHours(-1), DateTime.Now.AddHours(1));

        // Adding a million to the id points at a user with no history, and the endpoint answers
        // 404 with a message rather than an empty list.
        var none = await _client.GetAsync($"/api/QuizQuestionOption/quizHistoryList/{userId + 1_000_000}");
        Assert.Equal(HttpStatusCode.NotFound, none.StatusCode);
        Assert.Contains("No quizzes found", await none.Content.ReadAsStringAsync());
    }
}
