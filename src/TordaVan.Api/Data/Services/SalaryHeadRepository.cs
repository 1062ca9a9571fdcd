/*
 * Reads and writes salary heads by calling SQL Server stored procedures through ADO.NET. Each
 * method opens its own SqlConnection from the DefaultConnection string and runs one procedure.
 * Connection, command and reader are disposed when the method exits, so no connection state is
 * shared between calls. Reads turn each row into a SalaryHeadModel through MapToValue or
 * MapValueForDdl, which read the same two columns. Writes pass model fields as procedure
 * parameters and return nothing. Database errors are not caught here and reach the caller.
 */
using System.Data;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services;

public class SalaryHeadRepository : ISalaryHeadRepository
{
    /// <summary>
    /// Read once in the constructor and used to build a fresh connection on every call.
    /// </summary>
    private readonly string _connectionString;

    public SalaryHeadRepository(IConfiguration configuration)
    {
        _connectionString =
            configuration.GetConnectionString("DefaultConnection");
    }

    public async Task<List<SalaryHeadModel>> GetAll()
    {
        using (SqlConnection sql = new SqlConnection(_connectionString))
        {
            using (SqlCommand cmd = new SqlCommand("udspSalaryHeadSelect", sql))
            {
                cmd.CommandType = CommandType.StoredProcedure;

                List<SalaryHeadModel> response = [];

                // The connection is opened only after the command is set up, and the using blocks
                // close it whether the method returns or throws.
                await sql.OpenAsync();
                using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                {
                    while (await reader.ReadAsync())

                    {
                        response.Add(MapToValue(reader));
                    }
                }

                return response;
            }
        }
    }

    public async Task<SalaryHeadModel> GetSalaryHeadDetails(int salaryHeadId)
    {
        using (SqlConnection sql = new SqlConnection(_connectionString))
        {
            using (SqlCommand cmd = new SqlCommand("udspSalaryHeadSelect", sql))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@SalaryHeadId", salaryHeadId));

                SalaryHeadModel response = new();

                await sql.OpenAsync();
                using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                {
                    while (await reader.ReadAsync())
                    {
                        response = MapToValue(reader);
                    }
                }

                return response;
            }
        }
    }

    /// <summary>
    /// The int cast throws InvalidCastException if SalaryHeadId is NULL or is not an int column.
    /// ToString on a DBNull name yields an empty string, not null.
    /// </summary>
    private SalaryHeadModel MapToValue(SqlDataReader reader)
    {
        return new SalaryHeadModel
        {
            SalaryHeadId = (int)reader["SalaryHeadId"],
            SalaryHeadName = reader["SalaryHeadName"].ToString()
        };
    }

    public async Task InsertSalaryHead(SalaryHeadModel objSalaryHead)
    {
        using (SqlConnection sql = new SqlConnection(_connectionString))
        {
            using (SqlCommand cmd = new SqlCommand("udspSalaryHeadInsert", sql))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                // Only the name is sent, so any SalaryHeadId already set on the model is ignored.
                cmd.Parameters.Add(new SqlParameter("@SalaryHeadName", objSalaryHead.SalaryHeadName));
                await sql.OpenAsync();
                await cmd.ExecuteNonQueryAsync();
            }
        }
    }

    public async Task UpdateSalaryHead(SalaryHeadModel objSalaryHead)
    {
        using (SqlConnection sql = new SqlConnection(_connectionString))
        {
            using (SqlCommand cmd = new SqlCommand("udspSalaryHeadUpdate", sql))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                // The id picks which row the procedure changes, and the name is the new value.
                cmd.Parameters.Add(new SqlParameter("@SalaryHeadId", objSalaryHead.SalaryHeadId));
                cmd.Parameters.Add(new SqlParameter("@SalaryHeadName", objSalaryHead.SalaryHeadName));
                await sql.OpenAsync();
                await cmd.ExecuteNonQueryAsync();
            }
        }
    }

    public async Task DeleteSalaryHead(int salaryHeadId)
    {
        using (SqlConnection sql = new SqlConnection(_connectionString))
        {
            using (SqlCommand cmd = new SqlCommand("udspSalaryHeadDelete", sql))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@SalaryHeadId", salaryHeadId));
                await sql.OpenAsync();
                await cmd.ExecuteNonQueryAsync();
            }
        }
    }

    /// <summary>
    /// Uses a separate procedure from GetAll and maps its rows through MapValueForDdl.
    /// </summary>
    public async Task<List<SalaryHeadModel>> GetSalaryHeadForDdl()
    {
        using (SqlConnection sql = new SqlConnection(_connectionString))
        {
            using (SqlCommand cmd = new SqlCommand("udspSalaryHeadDdlSelect", sql))
            {
                cmd.CommandType = CommandType.StoredProcedure;

                List<SalaryHeadModel> response = [];

                await sql.OpenAsync();
                using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                {
                    while (await reader.ReadAsync())

                    {
                        response.Add(MapValueForDdl(reader));
                    }
                }

                return response;
            }
        }
    }

    /// <summary>
    /// Reads the same two columns with the same casts as MapToValue, so the DDL procedure must
    /// return SalaryHeadId as an int and SalaryHeadName.
    /// </summary>
    private SalaryHeadModel MapValueForDdl(SqlDataReader reader)
    {
        return new SalaryHeadModel()
        {
            SalaryHeadId = (int) reader["SalaryHeadId"],
            SalaryHeadName = reader["SalaryHeadName"].ToString()
        };
    }
}
