/*
 * Handles asynchronous listing, lookup by id, inserting, updating and deleting of uniform types in
 * SQL Server, plus a separate list for drop-downs, each through a stored procedure. Each method
 * opens and disposes its own connection from the single connection string read at construction, so
 * the methods share no open state and can be called in any order. MapToValue, MapToValues and
 * MapForDdl turn result rows into models that hold only the id and the name, and all three read
 * the same two columns in the same way.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using System.Data.SqlClient;
using System.Data;

namespace TordaVan.Api.Data.Services
{
    public class UniformTypeRepository : IUniformTypeRepository
    {
        /// <summary>
        /// Set once in the constructor and used to create a new connection on every call.
        /// </summary>
        private readonly string _connectionString;

        public UniformTypeRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        public async Task<List<UniformTypeModel>> GetAll()
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspUniformTypeSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    List<UniformTypeModel> response = new List<UniformTypeModel>();

                    // The connection is opened after the command is prepared, because
                    // ExecuteReaderAsync fails on a closed connection.
                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        // All rows are copied out before the reader and connection are disposed.
                        // An empty result set gives an empty list, not null.
                        while (await reader.ReadAsync())
                        {
                            response.Add(MapToValue(reader));
                        }
                    }
                    return response;
                }
            }

        }

        /// <summary>
        /// A NULL or non-int UniformTypeId makes the cast throw, and a NULL name becomes an empty
        /// string. UserId is not filled in.
        /// </summary>
        private UniformTypeModel MapToValue(SqlDataReader reader)
        {
            return new UniformTypeModel()
            {
                UniformTypeId = (int)reader["UniformTypeId"],
                UniformTypeName = reader["UniformTypeName"].ToString(),
            };
        }

        public async Task InsertUniformType(UniformTypeModel objUniformType)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspUniformTypeInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@UniformTypeName", objUniformType.UniformTypeName));
                    // Only the name and UserId are passed. The id is not sent and nothing comes
                    // back, so the new row's id is never returned to the caller.
                    cmd.Parameters.Add(new SqlParameter("@UserId", objUniformType.UserId));
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }

        }

        public async Task UpdateUniformType(UniformTypeModel objUniformType)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspUniformTypeUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@UniformTypeId", objUniformType.UniformTypeId));
                    cmd.Parameters.Add(new SqlParameter("@UniformTypeName", objUniformType.UniformTypeName));
                    // All three model values are sent, and how the id is matched to a row is left
                    // to the procedure.
                    cmd.Parameters.Add(new SqlParameter("@UserId", objUniformType.UserId));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }

        }
        public async Task DeleteUniformType(int id)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspUniformTypeDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // The row count is thrown away, so an id that matches nothing finishes without
                    // an error from this code.
                    cmd.Parameters.Add(new SqlParameter("@UniformTypeId", id));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }

        }
        public async Task<UniformTypeModel> GetUniformTypeById(int UniformTypeId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                // This reuses the list procedure from GetAll, narrowed by the @UniformTypeId
                // parameter added below.
                using (SqlCommand cmd = new SqlCommand("udspUniformTypeSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@UniformTypeId", UniformTypeId));
                    UniformTypeModel response = new UniformTypeModel();

                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        // Later rows overwrite earlier ones, so the last row wins. With no rows,
                        // the blank model created above is returned, never null.
                        while (await reader.ReadAsync())
                        {
                            response = MapToValues(reader);
                        }
                    }
                    return response;
                }
            }

        }

        /// <summary>
        /// This reads the same columns with the same conversions as MapToValue, so to keep lookup
        /// and list results consistent, a column change has to be made in all three mappers.
        /// </summary>
        private UniformTypeModel MapToValues(SqlDataReader reader)
        {
            return new UniformTypeModel()
            {
                UniformTypeId = (int)reader["UniformTypeId"],
                UniformTypeName = reader["UniformTypeName"].ToString(),
            };
        }
        public async Task<List<UniformTypeModel>> GetUniformTypeForDdl()
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                // This is a separate procedure from the general list, so its filtering and
                // ordering come from the database. It still has to return the UniformTypeId and
                // UniformTypeName columns that MapForDdl reads.
                using (SqlCommand cmd = new SqlCommand("udspUniformTypeDdlSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    List<UniformTypeModel> response = new List<UniformTypeModel>();
                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            response.Add(MapForDdl(reader));
                        }
                    }
                    return response;
                }
            }
        }

        /// <summary>
        /// Like the other mappers, this reads the same two columns and throws on a NULL or non-int
        /// id.
        /// </summary>
        private UniformTypeModel MapForDdl(SqlDataReader reader)
        {
            return new UniformTypeModel()
            {
                UniformTypeId = (int)reader["UniformTypeId"],
                UniformTypeName = reader["UniformTypeName"].ToString(),
            };
        }
    }
}
