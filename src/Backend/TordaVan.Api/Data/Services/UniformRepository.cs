/*
 * Reads and writes uniform records through SQL Server stored procedures and wraps each query
 * outcome in a ResultMessage whose StatusCode the caller branches on. Each public method opens its
 * own connection from the stored connection string and runs one procedure. Read methods turn
 * reader rows into objects through one of three private mappers: MapToList for the full listing,
 * MapToDetail for a single uniform, and MapToDropDown for the gender-filtered picker list. Write
 * methods instead judge the affected-row count. Exceptions raised once the try block starts are
 * caught and returned with the exception message as the body.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using System.Data.SqlClient;
using System.Data;

namespace TordaVan.Api.Data.Services
{
    /// <summary>
    /// Holds no connection or transaction between calls, so methods can be called in any order and
    /// each call stands alone.
    /// </summary>
    public class UniformRepository : IUniformRepository
    {
        /// <summary>
        /// Read once at construction and reused by every method to create a fresh SqlConnection per
        /// call.
        /// </summary>
        private readonly string _connectionString;

        /// <summary>
        /// Reads the "DefaultConnection" entry of the ConnectionStrings configuration section; if
        /// the entry is absent the field is null and the problem only shows up when a method opens
        /// a connection.
        /// </summary>
        public UniformRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        public async Task<ResultMessage> GetAll()
        {
            // The using blocks close and dispose the connection and command on every return path,
            // including returns from the catch block.
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspUniformSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    List<UniformDto> response = new List<UniformDto>();
                    try
                    {
                        // Opening happens inside the try, so an unreachable server or bad
                        // connection string comes back as a Fail result rather than an exception.
                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                // Rows are mapped as they are read; the reader must stay open
                                // while MapToList indexes its columns, which is why mapping
                                // happens inside the reader's using block.
                                response.Add(MapToList(reader));
                            }
                        }

                        // The list is created before the query and only ever added to, so this
                        // branch is taken even when no rows come back; an empty table yields
                        // Success with an empty list.
                        if (response != null)
                        {
                            return new ResultMessage
                            {
                                StatusCode = MessageStatus.Success,
                                MessageBody = response
                            };
                        }
                        else
                        {
                            return new ResultMessage
                            {
                                StatusCode = MessageStatus.NoRecordFound,
                                MessageBody = MessageStatus.NoRecordFound
                            };
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any failure, whether from opening, executing or mapping a row, lands
                        // here, and the partially filled list is discarded.
                        return new ResultMessage
                        {
                            StatusCode = MessageStatus.Fail,
                            MessageBody = ex.Message
                        };
                    }
                }
            }
        }
        /// <summary>
        /// Expects the procedure's row shape to include UniformTypeName, which MapToDetail does not
        /// read; a missing column makes the indexer throw IndexOutOfRangeException, reported as
        /// Fail by the caller.
        /// </summary>
        private UniformDto MapToList(SqlDataReader reader)
        {
            UniformDto uniformDto = new UniformDto();
            // The direct int casts require non-NULL integer columns; a DBNull value throws
            // InvalidCastException, which the calling method turns into a Fail result.
            uniformDto.UniformId = (int)reader["UniformId"];
            uniformDto.UniformTypeId = (int)reader["UniformTypeId"];
            // ToString on a DBNull value returns an empty string, so NULL text columns arrive as
            // empty strings rather than null.
            uniformDto.Gender = reader["Gender"].ToString();
            uniformDto.UniformSize = reader["UniformSize"].ToString();
            uniformDto.UniformColor = reader["UniformColor"].ToString();
            uniformDto.UniformTypeName = reader["UniformTypeName"].ToString();
            return uniformDto;
        }

        public async Task<ResultMessage> GetUniformDetails(int uniformId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspUniformSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@UniformId", uniformId));
                    UniformModel response = null;
                    try
                    {
                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            // If several rows come back, each overwrites the last, so the final
                            // row wins; with zero rows response stays null and the NoRecordFound
                            // branch below is taken.
                            while (await reader.ReadAsync())
                            {
                                response = MapToDetail(reader);
                            }
                        }

                        if (response != null)
                        {
                            return new ResultMessage
                            {
                                StatusCode = MessageStatus.Success,
                                MessageBody = response
                            };
                        }
                        else
                        {
                            return new ResultMessage
                            {
                                StatusCode = MessageStatus.NoRecordFound,
                                MessageBody = MessageStatus.NoRecordFound
                            };
                        }
                    }
                    catch (Exception ex)
                    {
                        return new ResultMessage
                        {
                            StatusCode = MessageStatus.Fail,
                            MessageBody = ex.Message
                        };
                    }
                }
            }
        }
        /// <summary>
        /// Same columns as MapToList minus UniformTypeName, producing the model type used for
        /// editing rather than the listing DTO.
        /// </summary>
        private UniformModel MapToDetail(SqlDataReader reader)
        {
            UniformModel uniformModel = new UniformModel();
            uniformModel.UniformId = (int)reader["UniformId"];
            uniformModel.UniformTypeId = (int)reader["UniformTypeId"];
            uniformModel.Gender = reader["Gender"].ToString();
            uniformModel.UniformSize = reader["UniformSize"].ToString();
            uniformModel.UniformColor = reader["UniformColor"].ToString();
            return uniformModel;
        }

        /// <summary>
        /// objUniform must not be null: its properties are read while building parameters before
        /// the try, so a null argument throws to the caller instead of becoming a result.
        /// </summary>
        public async Task<ResultMessage> InsertUniform(UniformModel objUniform)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspUniformInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@UniformTypeId", objUniform.UniformTypeId));
                    cmd.Parameters.Add(new SqlParameter("@Gender", objUniform.Gender));
                    cmd.Parameters.Add(new SqlParameter("@UniformSize", objUniform.UniformSize));
                    cmd.Parameters.Add(new SqlParameter("@UniformColor", objUniform.UniformColor));
                    // UserId is sent alongside the uniform data.
                    cmd.Parameters.Add(new SqlParameter("@UserId", objUniform.UserId));
                    try
                    {
                        await sql.OpenAsync();
                        // ExecuteNonQueryAsync returns the rows affected, or -1 when the server
                        // reports no row counts, for example when the procedure runs with NOCOUNT
                        // ON.
                        int response = await cmd.ExecuteNonQueryAsync();

                        // Only a negative count is treated as Success, with that count as the
                        // body; a count of 0 or more, such as 1 for one inserted row, yields
                        // NoRecordFound.
                        if (response < 0)
                        {
                            return new ResultMessage
                            {
                                StatusCode = MessageStatus.Success,
                                MessageBody = response
                            };
                        }
                        else
                        {
                            return new ResultMessage
                            {
                                StatusCode = MessageStatus.NoRecordFound,
                                MessageBody = MessageStatus.NoRecordFound
                            };
                        }
                    }
                    catch (Exception ex)
                    {
                        // Every exception here, whatever its cause, is reported as DuplicateRecord
                        // with the exception text as the body.
                        return new ResultMessage
                        {
                            StatusCode = MessageStatus.DuplicateRecord,
                            MessageBody = ex.Message
                        };
                    }
                }
            }

        }

        public async Task<ResultMessage> UpdateUniform(UniformModel objUniform)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspUniformUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@UniformId", objUniform.UniformId));
                    cmd.Parameters.Add(new SqlParameter("@UniformTypeId", objUniform.UniformTypeId));
                    cmd.Parameters.Add(new SqlParameter("@Gender", objUniform.Gender));
                    cmd.Parameters.Add(new SqlParameter("@UniformSize", objUniform.UniformSize));
                    cmd.Parameters.Add(new SqlParameter("@UniformColor", objUniform.UniformColor));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objUniform.UserId));
                    try
                    {
                        await sql.OpenAsync();
                        int response = await cmd.ExecuteNonQueryAsync();

                        // Follows InsertUniform's rule: a count of -1 gives Success, while 0 or
                        // more gives NoRecordFound.
                        if (response < 0)
                        {
                            return new ResultMessage
                            {
                                StatusCode = MessageStatus.Success,
                                MessageBody = response
                            };
                        }
                        else
                        {
                            return new ResultMessage
                            {
                                StatusCode = MessageStatus.NoRecordFound,
                                MessageBody = MessageStatus.NoRecordFound
                            };
                        }

                    }
                    catch (Exception ex)
                    {
                        // As with inserts, any exception, including a connection failure, is
                        // labelled DuplicateRecord.
                        return new ResultMessage
                        {
                            StatusCode = MessageStatus.DuplicateRecord,
                            MessageBody = ex.Message
                        };
                    }
                }
            }

        }
        /// <summary>
        /// Deletes by id alone; there is no UserId parameter here, unlike insert and update.
        /// </summary>
        public async Task<ResultMessage> DeleteUniform(int uniformId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspUniformDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@UniformId", uniformId));
                    try
                    {
                        await sql.OpenAsync();
                        int response = await cmd.ExecuteNonQueryAsync();
                        // Same count rule as the other writes: -1 gives Success, 0 or more gives
                        // NoRecordFound.
                        if (response < 0)
                        {
                            return new ResultMessage
                            {
                                StatusCode = MessageStatus.Success,
                                MessageBody = response
                            };
                        }
                        else
                        {
                            return new ResultMessage
                            {
                                StatusCode = MessageStatus.NoRecordFound,
                                MessageBody = MessageStatus.NoRecordFound
                            };
                        }
                    }
                    catch (Exception ex)
                    {
                        // Unlike insert and update, delete failures are reported as Fail.
                        return new ResultMessage
                        {
                            StatusCode = MessageStatus.Fail,
                            MessageBody = ex.Message
                        };
                    }
                }
            }
        }

        public async Task<ResultMessage> GetUniformForDdl(string gender)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspUniformDdlSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@Gender", gender));
                    List<UniformDropDownModel> response = new List<UniformDropDownModel>();
                    try
                    {
                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                response.Add(MapToDropDown(reader));
                            }
                        }

                        // As in GetAll, the list is never null here, so a gender with no matching
                        // uniforms still returns Success with an empty list.
                        if (response != null)
                        {
                            return new ResultMessage
                            {
                                StatusCode = MessageStatus.Success,
                                MessageBody = response
                            };
                        }
                        else
                        {
                            return new ResultMessage
                            {
                                StatusCode = MessageStatus.NoRecordFound,
                                MessageBody = MessageStatus.NoRecordFound
                            };
                        }
                    }
                    catch (Exception ex)
                    {
                        return new ResultMessage
                        {
                            StatusCode = MessageStatus.Fail,
                            MessageBody = ex.Message
                        };
                    }
                }
            }
        }
        /// <summary>
        /// Reads only UniformId and UniformName, so the drop-down procedure must return a column
        /// named UniformName rather than the separate size and color fields.
        /// </summary>
        private UniformDropDownModel MapToDropDown(SqlDataReader reader)
        {
            UniformDropDownModel uniformModel = new UniformDropDownModel();
            uniformModel.UniformId = (int)reader["UniformId"];
            // A NULL name becomes an empty string through DBNull's ToString, while a NULL id
            // throws on the cast and turns the whole call into Fail.
            uniformModel.UniformName = reader["UniformName"].ToString();
            return uniformModel;
        }
    }
}
