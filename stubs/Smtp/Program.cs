// Stand-in for the mail server: an SMTP server on 127.0.0.1 built on the SmtpServer package. It offers STARTTLS with a
// certificate this machine trusts for localhost, takes AUTH only for the sender accounts of the API's EmailSettings,
// and writes each accepted message as a .eml file to a folder.
// Usage: Smtp PORT APPSETTINGS_JSON MAIL_FOLDER CERTIFICATE_PEM KEY_PEM
using System.Buffers;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using SmtpServer;
using SmtpServer.Authentication;
using SmtpServer.ComponentModel;
using SmtpServer.Protocol;
using SmtpServer.Storage;

int port = int.Parse(args[0]);
string mailFolder = args[2];

// Each XEmail setting with its XPassword is an account.
var settings = JsonDocument.Parse(File.ReadAllText(args[1])).RootElement.GetProperty("EmailSettings");
var accounts = settings.EnumerateObject()
    .Where(p => p.Name.EndsWith("Email") && settings.TryGetProperty(p.Name[..^5] + "Password", out _))
    .ToDictionary(p => p.Value.GetString()!, p => settings.GetProperty(p.Name[..^5] + "Password").GetString()!);

using var pem = X509Certificate2.CreateFromPemFile(args[3], args[4]);
var certificate = X509CertificateLoader.LoadPkcs12(pem.Export(X509ContentType.Pkcs12), null);
Directory.CreateDirectory(mailFolder);

var options = new SmtpServerOptionsBuilder()
    .ServerName("localhost")
    .Endpoint(e => e
        .Endpoint(new IPEndPoint(IPAddress.Loopback, port))
        .Certificate(certificate)
        .AllowUnsecureAuthentication(false)
        .AuthenticationRequired(true))
    .Build();
var services = new ServiceProvider();
services.Add(new Accounts(accounts));
services.Add(new MailFolder(mailFolder));

Console.WriteLine($"SMTP stand-in listening on 127.0.0.1:{port}, accounts {string.Join(", ", accounts.Keys)}, mail to {mailFolder}");
await new SmtpServer.SmtpServer(options, services).StartAsync(CancellationToken.None);

class Accounts(Dictionary<string, string> accounts) : IUserAuthenticator
{
    public Task<bool> AuthenticateAsync(ISessionContext context, string user, string password, CancellationToken cancellationToken) =>
        Task.FromResult(accounts.TryGetValue(user, out var expected) && expected == password);
}

class MailFolder(string folder) : MessageStore
{
    public override async Task<SmtpResponse> SaveAsync(ISessionContext context, IMessageTransaction transaction,
        ReadOnlySequence<byte> buffer, CancellationToken cancellationToken)
    {
        string path = Path.Combine(folder, $"{DateTime.UtcNow:yyyyMMddHHmmssfff}-{Guid.NewGuid():N}.eml");
        await File.WriteAllBytesAsync(path, buffer.ToArray(), cancellationToken);
        return SmtpResponse.Ok;
    }
}
