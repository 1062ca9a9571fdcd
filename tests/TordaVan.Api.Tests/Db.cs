using System.Diagnostics;

namespace TordaVan.Api.Tests;

// Puts in rows of tables that no job writes, with the mariadb client, in the database the API logs in to.
static class Db
{
    static readonly string Database = ReadDatabase();

    static string ReadDatabase()
    {
        var connection = Environment.GetEnvironmentVariable("ConnectionStrings__DefaultConnection") ?? "Database=TordaVan";
        return connection.Split(';').Select(p => p.Split('=', 2)).Single(p => p[0].Trim() == "Database")[1];
    }

    public static string Scalar(string sql)
    {
        var start = new ProcessStartInfo("mariadb", $"--batch --skip-column-names {Database}")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        using var process = Process.Start(start)!;
        process.StandardInput.Write(sql);
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        string error = process.StandardError.ReadToEnd();
        process.WaitForExit();
        if (process.ExitCode != 0)
            throw new InvalidOperationException(error);
        return output.Trim();
    }

    public static void Exec(string sql) => Scalar(sql);

    // Inserts one row and gives its new id.
    public static int Insert(string sql) => int.Parse(Scalar(sql + "; SELECT LAST_INSERT_ID();"));
}
