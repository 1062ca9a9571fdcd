/*
 * Reads and writes nature-of-work records in SQL Server through stored procedures, building a new
 * connection in each call. Each public method makes a command on that connection and adds its
 * parameters. It then opens the connection and either streams rows through a private mapper into
 * NatureofWorkModel objects or runs a non-query. The only state the calls share is the connection
 * string read once in the constructor, so the methods can run in any order.
 */
using System.Data;
using System.Data.SqlClient;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Services;

public class NatureofWorkRepository : INatureofWorkRepository
{
    /// <summary>
    /// Read once from the DefaultConnection entry. The null-forgiving operator hides a missing
    /// entry, which only surfaces when a method tries to open a connection with it.
    /// </summary>
    private readonly string _connectionString;

    public NatureofWorkRepository(IConfiguration configuration)
    {
        _connectionString = configuration.GetConnectionString("DefaultConnection")!;
    }

    /// <summary>
    /// Runs the select procedure with no parameters and maps every returned row in the order read.
    /// Zero rows give an empty list, not null.
    /// </summary>
    public async Task<List<NatureofWorkModel>> GetAll()
    {
        using var sql = new SqlConnection(_connectionString);
        using var cmd = new SqlCommand("udspNatureOfWorkSelect", sql) { CommandType = CommandType.StoredProcedure };
        var response = new List<NatureofWorkModel>();

        // The connection must be open before ExecuteReaderAsync. The using declarations dispose
        // the reader, command and connection when the method returns.
        await sql.OpenAsync();
        using var reader = await cmd.ExecuteReaderAsync();
        while (await reader.ReadAsync())
        {
            response.Add(MapToValue(reader));
        }

        return response;
    }

    public async Task<NatureofWorkModel> GetNatureOfWorkDetails(int natureofWorkId)
    {
        using var sql = new SqlConnection(_connectionString);
        using var cmd = new SqlCommand("udspNatureOfWorkSelect", sql) { CommandType = CommandType.StoredProcedure };
        cmd.Parameters.Add(new SqlParameter("@NatureOfWorkId", natureofWorkId));
        var response = new NatureofWorkModel();

        await sql.OpenAsync();
        using var reader = await cmd.ExecuteReaderAsync();
        while (await reader.ReadAsync())
        {
            response = MapToValue(reader);
        }

        return response;
    }

    /// <summary>
    /// The int cast throws InvalidCastException if NatureOfWorkId is DBNull or not an int.
    /// NatureOfWork goes through ToString, so a DBNull there becomes an empty string instead of
    /// throwing.
    /// </summary>
    private NatureofWorkModel MapToValue(SqlDataReader reader)
    {
        return new NatureofWorkModel
        {
            NatureOfWorkId = (int)reader["NatureOfWorkId"],
            NatureOfWork = reader["NatureOfWork"].ToString()
        };
    }

    /// <summary>
    /// Sends only the text and the acting UserId. NatureOfWorkId is not passed in for a new row.
    /// </summary>
    public async Task InsertNatureofWork(NatureofWorkModel objNatureofWork)
    {
        using (SqlConnection sql = new SqlConnection(_connectionString))
        {
            using (SqlCommand cmd = new SqlCommand("udspNatureOfWorkInsert", sql))
            {
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@NatureOfWork", objNatureofWork.NatureOfWork));
                cmd.Parameters.Add(new SqlParameter("@UserId", objNatureofWork.UserId));
                await sql.OpenAsync();
                await cmd.ExecuteNonQueryAsync();
            }
        }
    }

    /// <summary>
    /// Identifies the row by NatureOfWorkId and sends the new text with the acting UserId. The
    /// affected-row count from ExecuteNonQueryAsync is dropped, so the caller cannot tell from this
    /// method whether a row matched.
    /// </summary>
    public async Task UpdateNatureofWork(NatureofWorkModel objNatureofWork)
    {
        using (SqlConnection sql = new SqlConnection(_connectionString))
        {
            using (SqlCommand cmd = new SqlCommand("udspNatureOfWorkUpdate", sql))
            {
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@NatureOfWorkId", objNatureofWork.NatureOfWorkId));
                cmd.Parameters.Add(new SqlParameter("@NatureOfWork", objNatureofWork.NatureOfWork));
                cmd.Parameters.Add(new SqlParameter("@UserId", objNatureofWork.UserId));
                await sql.OpenAsync();
                await cmd.ExecuteNonQueryAsync();
            }
        }
    }

    /// <summary>
    /// Deletes by id through the delete procedure. The affected-row count is dropped, so nothing
    /// here reports whether the id existed.
    /// </summary>
    public async Task DeleteNatureofWork(int natureofWorkId)
    {
        using (SqlConnection sql = new SqlConnection(_connectionString))
        {
            using (SqlCommand cmd = new SqlCommand("udspNatureOfWorkDelete", sql))
            {
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@NatureOfWorkId", natureofWorkId));
                await sql.OpenAsync();
                await cmd.ExecuteNonQueryAsync();
            }
        }
    }

    /// <summary>
    /// Uses a separate drop-down procedure and maps its rows with MapValueForDdl. The reader is
    /// disposed in its own block before the list is returned, while the connection stays open until
    /// the method ends.
    /// </summary>
    public async Task<List<NatureofWorkModel>> GetNatureofWorkForDdl()
    {
        using var sql = new SqlConnection(_connectionString);
        using(var cmd = new SqlCommand("udspNatureOfWorkDdlSelect", sql))
        {
            cmd.CommandType = CommandType.StoredProcedure;
            var response = new List<NatureofWorkModel>();

            await sql.OpenAsync();

            using(var reader = await cmd.ExecuteReaderAsync())
            {
                while(await reader.ReadAsync())
                {
                    response.Add(MapValueForDdl(reader));
                }
            }

            return response;
        }
    }

    /// <summary>
    /// Reads the same two columns with the same casts as MapToValue, so the drop-down procedure
    /// must return NatureOfWorkId as a non-null int.
    /// </summary>
    private NatureofWorkModel MapValueForDdl(SqlDataReader reader)
    {
        return new NatureofWorkModel()
        {
            NatureOfWorkId = (int)reader["NatureOfWorkId"],
            NatureOfWork = reader["NatureOfWork"].ToString()
        };
    }
}
