// Stand-in for SQL Server: a small server that speaks the part of TDS 7.4 that System.Data.SqlClient uses
// for stored-procedure calls (PRELOGIN, LOGIN7, RPC) and hands each call on to MariaDB through MySqlConnector.
// Usage: SqlServer [port=14330] [mariadb host=127.0.0.1] [mariadb port=3306]
using System.Net;
using System.Net.Sockets;
using SqlServerStandIn;

int port = args.Length > 0 ? int.Parse(args[0]) : 14330;
string mariaDbHost = args.Length > 1 ? args[1] : "127.0.0.1";
int mariaDbPort = args.Length > 2 ? int.Parse(args[2]) : 3306;

var listener = new TcpListener(IPAddress.Loopback, port);
listener.Start();
Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{port}, MariaDB at {mariaDbHost}:{mariaDbPort}");

while (true)
{
    var client = await listener.AcceptTcpClientAsync();
    _ = Task.Run(async () =>
    {
        try
        {
            using (client)
                await new TdsSession(client.GetStream(), mariaDbHost, mariaDbPort).RunAsync();
        }
        catch (Exception ex) when (ex is IOException or EndOfStreamException or ObjectDisposedException)
        {
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine(ex);
        }
    });
}
