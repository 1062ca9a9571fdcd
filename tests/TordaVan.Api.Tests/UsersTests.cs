/*
 * Tests the user account API: registration through two endpoints, web and mobile sign-in,
 * bearer-protected actions, per-company user lists, and mail sent at registration and for
 * training. Bearer tokens come from running SignIn.dll as a separate process, and sent mail is
 * read back as .eml files from the repository's .services/mail folder. Registration answers before
 * its insert is done, so tests poll the protected user list until the new name appears before
 * using its id. Names carry a per-test random suffix so repeated runs avoid the duplicate-name
 * refusal.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Http.Headers;
using System.Text.Json;

namespace TordaVan.Api.Tests;

public class UsersTests : IClassFixture<ApiFactory>
{
    readonly HttpClient _client;
    readonly string _run = Guid.NewGuid().ToString("N")[..8];

    public UsersTests(ApiFactory factory) => _client = factory.CreateClient();

    // A bearer token from the sign-in stand-in, as a client of the API gets one.
    static string Token(string userName)
    {
        // Passes the user name and the path of src/appsettings.json as arguments, and runs from
        // the test output folder where SignIn.dll is looked up. The trimmed standard output is the
        // token.
        var start = new ProcessStartInfo("dotnet", $"SignIn.dll {userName} {Path.Combine(ApiFactory.RepositoryRoot, "src", "appsettings.json")}")
        {
            WorkingDirectory = AppContext.BaseDirectory,
            RedirectStandardOutput = true,
        };
        using var process = Process.Start(start)!;
        // Reading the output to its end before WaitForExit avoids a hang when the child fills the
        // pipe buffer while the parent waits.
        string token = process.StandardOutput.ReadToEnd().Trim();
        process.WaitForExit();
        return token;
    }

    HttpRequestMessage Authorized(HttpMethod method, string url, object? body = null)
    {
        var request = new HttpRequestMessage(method, url) { Content = body == null ? null : JsonContent(body) };
        // Each call starts a fresh process to mint a new token, so every authorized request costs
        // one process start.
        request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", Token("admin"));
        return request;
    }

    /// <summary>
    /// The type is fully qualified because this method's own name hides the JsonContent type inside
    /// the class.
    /// </summary>
    static HttpContent JsonContent(object body) => System.Net.Http.Json.JsonContent.Create(body);

    async Task<JsonElement> WebAuthenticate(string userName, string password)
    {
        return await (await _client.PostJson("/api/Users/WebAuthenticate", new { userName, password })).ReadJson();
    }

    // The newest mail of the SMTP stand-in with that subject.
    static string Mail(string subject)
    {
        var folder = Path.Combine(ApiFactory.RepositoryRoot, ".services", "mail");
        for (int i = 0; i < 50; i++)
        {
            // Takes the first match in descending file-name order and matches the subject header
            // as plain text. Up to 50 tries, 100 ms apart, give about five seconds before the
            // FileNotFoundException.
            var file = Directory.GetFiles(folder, "*.eml").OrderDescending().FirstOrDefault(f => File.ReadAllText(f).Contains("Subject: " + subject));
            if (file != null)
                return File.ReadAllText(file);
            Thread.Sleep(100);
        }
        throw new FileNotFoundException("No mail with subject " + subject);
    }

    // Register does not wait for its insert: the user appears shortly after the answer.
    async Task<JsonElement> RegisteredUser(string userName)
    {
        for (int i = 0; i < 50; i++)
        {
            var users = await (await _client.SendAsync(Authorized(HttpMethod.Get, "/api/Users"))).ReadJson();
            var user = users.EnumerateArray().FirstOrDefault(u => u.GetProperty("userName").GetString() == userName);
            // FirstOrDefault on JsonElement yields a default struct whose ValueKind is Undefined,
            // which is how "not there yet" is told apart from a real row.
            if (user.ValueKind != JsonValueKind.Undefined)
                return user;
            await Task.Delay(100);
        }
        throw new InvalidOperationException(userName + " was not registered");
    }

    [Fact]
    public async Task RegistersSignsInUpdatesAndDeletesUsers()
    {
        string alice = "alice" + _run, bob = "bob" + _run;
        var register = await _client.PostJson("/api/Users/register", new
        {
            userName = alice, emailId = "alice@example.test", password = "s3cret", companyId = 1, roleIds = "1",
            phoneNumber = "555", emailTo = "alice@example.test", subject = "Welcome " + alice, body = "Hello Alice"
        });
        Assert.Equal(HttpStatusCode.OK, register.StatusCode);
        // Mail for company 1 goes out under the same sender that the training test expects for
        // company 1.
        Assert.Contains("Sender: cms@tordavan.test", Mail("Welcome " + alice));
        (await _client.PostJson("/api/Users/register", new { userName = bob, password = "pw", companyId = 7, emailTo = "bob@example.test", subject = "Welcome " + bob }))
            .EnsureSuccessStatusCode();

        int aliceId = (await RegisteredUser(alice)).GetProperty("userId").GetInt32();
        await RegisteredUser(bob);
        // Reading a single user's details needs the bearer token too.
        var details = await (await _client.SendAsync(Authorized(HttpMethod.Get, $"/api/Users/{aliceId}"))).ReadJson();
        Assert.Equal("alice@example.test", details.GetProperty("emailId").GetString());

        var signedIn = await WebAuthenticate(alice, "s3cret");
        Assert.Equal(1, signedIn.GetProperty("statusCode").GetInt32());
        Assert.Equal(aliceId, signedIn.GetProperty("messageBody").GetProperty("userId").GetInt32());

        // Sending a new password on update replaces the old one: afterwards the old password fails
        // with statusCode 0 and the new one succeeds.
        var update = await _client.SendAsync(Authorized(HttpMethod.Put, $"/api/Users/{aliceId}",
            new { userName = alice, emailId = "alice@new.test", password = "n3w", companyId = 1, roleIds = "1" }));
        Assert.Equal(HttpStatusCode.OK, update.StatusCode);
        Assert.Equal(0, (await WebAuthenticate(alice, "s3cret")).GetProperty("statusCode").GetInt32());
        Assert.Equal(1, (await WebAuthenticate(alice, "n3w")).GetProperty("statusCode").GetInt32());

        // After the delete, sign-in gives the same message as for a name that was never
        // registered.
        Assert.Equal(HttpStatusCode.OK, (await _client.SendAsync(Authorized(HttpMethod.Delete, $"/api/Users/{aliceId}"))).StatusCode);
        var gone = await WebAuthenticate(alice, "n3w");
        Assert.Equal("Either the user is not registered or inactive. Please contact administrator", gone.GetProperty("messageBody").GetString());

        var noPassword = await _client.PostJson("/api/Users/register", new { userName = "carol" + _run, password = "" });
        Assert.Equal(HttpStatusCode.BadRequest, noPassword.StatusCode);
        Assert.Contains("Password is required", await noPassword.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task SignInAnswersWithTheCodesOwnMessages()
    {
        string dave = "dave" + _run;
        (await _client.PostJson("/api/Users/register", new { userName = dave, password = "pw", companyId = 3, phoneNumber = "777", emailTo = "d@example.test", subject = "Hi " + dave }))
            .EnsureSuccessStatusCode();
        await RegisteredUser(dave);

        // Mobile sign-in takes form fields rather than JSON, and answers with a lower-case
        // statuscode and the phone number under message.
        var mobile = await _client.PostAsync("/api/Users/MobileAuthenticate",
            new FormUrlEncodedContent(new Dictionary<string, string> { ["userName"] = dave, ["password"] = "pw" }));
        var mobileBody = await mobile.ReadJson();
        Assert.Equal(1, mobileBody.GetProperty("statuscode").GetInt32());
        Assert.Equal("777", mobileBody.GetProperty("message").GetProperty("phone").GetString());

        // A wrong password and an unknown user get different messages, so sign-in tells the two
        // cases apart.
        var wrong = await WebAuthenticate(dave, "nope");
        Assert.Equal("Username or password is incorrect", wrong.GetProperty("messageBody").GetString());
        var unknown = await WebAuthenticate("nobody" + _run, "pw");
        Assert.Equal("Either the user is not registered or inactive. Please contact administrator", unknown.GetProperty("messageBody").GetString());

        // Registering a taken name again is refused with 400, even with a different password.
        var taken = await _client.PostJson("/api/Users/register", new { userName = dave, password = "other" });
        Assert.Equal(HttpStatusCode.BadRequest, taken.StatusCode);

        // Updating an id that has no user answers 400 with "User not found" rather than 404.
        var missing = await _client.SendAsync(Authorized(HttpMethod.Put, "/api/Users/999999", new { userName = "x" }));
        Assert.Equal(HttpStatusCode.BadRequest, missing.StatusCode);
        Assert.Contains("User not found", await missing.Content.ReadAsStringAsync());
    }

    [Fact]
    public async Task ProtectedActionsNeedAValidBearerToken()
    {
        Assert.Equal(HttpStatusCode.Unauthorized, (await _client.GetAsync("/api/Users")).StatusCode);
        Assert.Equal(HttpStatusCode.Unauthorized, (await _client.GetAsync("/api/Values")).StatusCode);
        // Only a signed-in user may list the uploaded files.
        Assert.Equal(HttpStatusCode.NotFound, (await _client.GetAsync("/Uploads/QrCode/")).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await _client.SendAsync(Authorized(HttpMethod.Get, "/Uploads/QrCode/"))).StatusCode);

        var forged = new HttpRequestMessage(HttpMethod.Get, "/api/Values");
        // Appending one character makes the token differ from the issued one, and it is refused
        // just as a request without a token is.
        forged.Headers.Authorization = new AuthenticationHeaderValue("Bearer", Token("admin") + "x");
        Assert.Equal(HttpStatusCode.Unauthorized, (await _client.SendAsync(forged)).StatusCode);

        var values = await _client.SendAsync(Authorized(HttpMethod.Get, "/api/Values"));
        Assert.Equal("[\"value1\",\"value2\"]", await values.Content.ReadAsStringAsync());
        // Only the GET of the values list needs a token: post, put and delete answer 200 without
        // one, and StartupTests reads /api/Values/5 anonymously as well.
        Assert.Equal(HttpStatusCode.OK, (await _client.PostJson("/api/Values", "a value")).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await _client.PutAsync("/api/Values/5", JsonContent("a value"))).StatusCode);
        Assert.Equal(HttpStatusCode.OK, (await _client.DeleteAsync("/api/Values/5")).StatusCode);
    }

    [Fact]
    public async Task ListsACompanysUsersAndSwitchesThemOff()
    {
        // A fresh company keeps its list to exactly the two users registered here, which the count
        // of 2 relies on.
        int companyId = Db.Insert($"INSERT INTO Company (CompanyName) VALUES ('Company {_run}')");
        int roleId = await Jobs.AddRole(_client, "Supervisor " + _run);
        string erin = "erin" + _run, finn = "finn" + _run;
        foreach (var name in new[] { erin, finn })
            (await _client.PostJson("/api/Users/register", new { userName = name, password = "pw", companyId, roleIds = roleId.ToString(), emailTo = "u@example.test", subject = "Hi " + name }))
                .EnsureSuccessStatusCode();
        await RegisteredUser(erin);
        await RegisteredUser(finn);

        // Rows carry the company name and the role name rather than ids, matching the companyId
        // and roleIds given at registration.
        var list = (await _client.GetJson($"/api/UserList/UserList/{companyId}")).GetProperty("messageBody");
        Assert.Equal(2, list.GetArrayLength());
        var row = list.Single("userName", erin);
        Assert.Equal("Company " + _run, row.GetProperty("companyName").GetString());
        Assert.Equal("Supervisor " + _run, row.GetProperty("role").GetString());
        Assert.True(row.GetProperty("active").GetBoolean());

        int erinId = row.GetProperty("userId").GetInt32();
        // Switching a user off through UpdateStatus shows as active false in the list and makes
        // web sign-in fail with statusCode 0.
        var update = await (await _client.PostJson("/api/UserList/UpdateStatus", new { userId = erinId, active = false })).ReadJson();
        Assert.Equal(1, update.GetProperty("statusCode").GetInt32());
        list = (await _client.GetJson($"/api/UserList/UserList/{companyId}")).GetProperty("messageBody");
        Assert.False(list.Single("userName", erin).GetProperty("active").GetBoolean());
        Assert.Equal(0, (await WebAuthenticate(erin, "pw")).GetProperty("statusCode").GetInt32());
    }

    [Fact]
    public async Task RegistrationFormAddsUsersToTheSameTable()
    {
        foreach (var name in new[] { "gina" + _run, "hugo" + _run })
        {
            // This endpoint takes form fields, and its email field comes back as emailId from
            // /api/Users, so both registration endpoints write to the same rows.
            var form = new FormUrlEncodedContent(new Dictionary<string, string>
            {
                ["userName"] = name, ["email"] = name + "@example.test", ["password"] = "pw", ["phoneNumber"] = "12",
                ["name"] = "Name " + name, ["role"] = "Admin", ["dob"] = "1990-01-02"
            });
            Assert.Equal(HttpStatusCode.OK, (await _client.PostAsync("/api/UserRegistration", form)).StatusCode);
        }
        var gina = await RegisteredUser("gina" + _run);
        Assert.Equal("gina" + _run + "@example.test", gina.GetProperty("emailId").GetString());
        Assert.Equal("12", (await RegisteredUser("hugo" + _run)).GetProperty("phoneNumber").GetString());

        var again = new FormUrlEncodedContent(new Dictionary<string, string> { ["userName"] = "gina" + _run, ["password"] = "pw" });
        // A repeated name here fails with 500, unlike the 400 that /api/Users/register gives for a
        // taken name.
        Assert.Equal(HttpStatusCode.InternalServerError, (await _client.PostAsync("/api/UserRegistration", again)).StatusCode);
    }

    [Fact]
    public async Task TrainingMailGoesOutFromTheCompanysSender()
    {
        // Company ids 1, 7 and 4 each map to a different sender. Each mail shows its sender in
        // both the Sender and From headers and keeps the HTML body as sent.
        foreach (var (companyId, sender) in new[] { (1, "cms@tordavan.test"), (7, "bms@tordavan.test"), (4, "bmkt@tordavan.test") })
        {
            string subject = $"Training {companyId} {_run}";
            var response = await _client.PostJson("/api/Email/SendEmailForTraining",
                new { emailTo = "trainee@example.test", subject, body = "<p>Monday 10:00</p>", companyId });
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            string mail = Mail(subject);
            Assert.Contains("Sender: " + sender, mail);
            Assert.Contains("From: " + sender, mail);
            Assert.Contains("To: trainee@example.test", mail);
            Assert.Contains("<p>Monday 10:00</p>", mail);
        }

        // A To value that is not a mail address makes the send fail with 500.
        var badAddress = await _client.PostJson("/api/Email/SendEmailForTraining", new { emailTo = "not an address", subject = "x", body = "x", companyId = 1 });
        Assert.Equal(HttpStatusCode.InternalServerError, badAddress.StatusCode);
    }
}
