/*
 * Wraps the stored procedures for roles behind async methods that each return a ResultMessage
 * instead of throwing. Every call opens its own SqlConnection from the stored connection string,
 * runs one procedure, and disposes the command and connection through nested using blocks, so
 * nothing is shared between calls except that string. The read methods stream rows through
 * MapToList, which turns one reader row into a RoleModel. The write methods decide the outcome
 * from the count that ExecuteNonQueryAsync returns. Exceptions are caught inside each method and
 * their text becomes the message body.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using System.Data.SqlClient;
using System.Data;

namespace TordaVan.Api.Data.Services
{
    /// <summary>
    /// Implements IRoleRepository; the only state is the connection string, so one instance can
    /// serve concurrent calls, each with its own connection.
    /// </summary>
    public class RoleRepository : IRoleRepository
    {
        /// <summary>
        /// Read once in the constructor and reused to build a new connection for every method call.
        /// </summary>
        private readonly string _connectionString;

        /// <summary>
        /// Takes the "DefaultConnection" entry from configuration; GetConnectionString returns null
        /// when that entry is absent, and the failure then shows up only when a method opens a
        /// connection.
        /// </summary>
        public RoleRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }


        /// <summary>
        /// Lists roles by running udspRoleSelect with no parameters and mapping each row into a
        /// RoleModel.
        /// </summary>
        public async Task<ResultMessage> GetAll()
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspRoleSelect", sql))
                {
                    // The command text is a procedure name, so the type must be StoredProcedure or
                    // the name would be sent as a SQL batch.
                    cmd.CommandType = CommandType.StoredProcedure;

                    List<RoleModel> response = new List<RoleModel>();

                    try
                    {
                        // The connection is opened inside the try, so an unreachable server or a
                        // bad connection string is returned as Fail rather than thrown to the
                        // caller.
                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                // The reader must stay open while rows are mapped, because
                                // MapToList reads columns from its current row.
                                response.Add(MapToList(reader));
                            }
                        }

                        if (response != null)
                        {
                            // A query that returns no rows still arrives here, as Success with an
                            // empty list.
                            return new ResultMessage() { StatusCode = MessageStatus.Success, MessageBody = response };
                        }
                        else
                        {
                            return new ResultMessage() { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception, including an InvalidCastException from MapToList when
                        // RoleId is NULL, is reduced to its message text with a Fail status.
                        return new ResultMessage() { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }

        }
        /// <summary>
        /// Builds a RoleModel from the current row; RoleId must be a non-null int column, while a
        /// NULL RoleName becomes an empty string because DBNull.ToString() returns "".
        /// </summary>
        private RoleModel MapToList(SqlDataReader reader)
        {
            return new RoleModel
            {
                RoleId = (int)reader["RoleId"],
                RoleName = reader["RoleName"]?.ToString()
            };
        }

        public async Task<ResultMessage> GetRoleDetails(int roleId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspRoleSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@RoleId", roleId));

                    RoleModel response = null;

                    try
                    {
                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                // Each row overwrites the previous one, so if the procedure
                                // returned rows for ids 3 and 5, the RoleModel for 5 would be
                                // returned.
                                response = MapToList(reader);
                            }
                        }

                        if (response != null)
                        {
                            return new ResultMessage() { StatusCode = MessageStatus.Success, MessageBody = response };
                        }
                        else
                        {
                            // No row was read, so response is still null; the body carries the
                            // status value itself rather than a message string.
                            return new ResultMessage() { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception ex)
                    {
                        return new ResultMessage() { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }
        }

        /// <summary>
        /// Adds a role through udspRoleInsert, passing the name and the acting UserId.
        /// </summary>
        public async Task<ResultMessage> InsertRole(RoleModel objRole)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspRoleInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@RoleName", objRole.RoleName));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objRole.UserId));

                    try
                    {
                        await sql.OpenAsync();
                        int response = await cmd.ExecuteNonQueryAsync();
                        // Only a negative affected-row count counts as Success; for example, -1
                        // gives Success with body -1, while 0 or 1 gives NoRecordFound.
                        if (response < 0)
                        {
                            return new ResultMessage() { StatusCode = MessageStatus.Success, MessageBody = response };
                        }
                        else
                        {
                            return new ResultMessage() { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception ex)
                    {
                        // Every exception here, whatever its cause, is reported as DuplicateRecord
                        // together with the exception text.
                        return new ResultMessage() { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
                    }
                }
            }
        }
        public async Task<ResultMessage> UpdateRole(RoleModel objRole)
        {
            {
                using (SqlConnection sql = new SqlConnection(_connectionString))
                {
                    using (SqlCommand cmd = new SqlCommand("udspRoleUpdate", sql))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.Add(new SqlParameter("@RoleId", objRole.RoleId));
                        cmd.Parameters.Add(new SqlParameter("@RoleName", objRole.RoleName));
                        cmd.Parameters.Add(new SqlParameter("@UserId", objRole.UserId));

                        try
                        {
                            await sql.OpenAsync();
                            int response = await cmd.ExecuteNonQueryAsync();
                            if (response < 0)
                            {
                                return new ResultMessage() { StatusCode = MessageStatus.Success, MessageBody = response };
                            }
                            else
                            {
                                return new ResultMessage() { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                            }
                        }
                        catch (Exception ex)
                        {
                            // As with insert, any exception maps to DuplicateRecord, not Fail.
                            return new ResultMessage() { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes by id through udspRoleDelete; the count check matches insert and update, but
        /// exceptions here map to Fail.
        /// </summary>
        public async Task<ResultMessage> DeleteRole(int roleId)
        {
            {
                using (SqlConnection sql = new SqlConnection(_connectionString))
                {
                    using (SqlCommand cmd = new SqlCommand("udspRoleDelete", sql))
                    {
                        cmd.CommandType = CommandType.StoredProcedure;
                        cmd.Parameters.Add(new SqlParameter("@RoleId", roleId));

                        try
                        {
                            await sql.OpenAsync();
                            int response = await cmd.ExecuteNonQueryAsync();
                            if (response < 0)
                            {
                                return new ResultMessage() { StatusCode = MessageStatus.Success, MessageBody = response };
                            }
                            else
                            {
                                return new ResultMessage() { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                            }
                        }
                        catch (Exception ex)
                        {
                            return new ResultMessage() { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same mapping as GetAll, but over udspRoleDdlSelect, so the rows it returns must still
        /// include RoleId and RoleName or MapToList throws.
        /// </summary>
        public async Task<ResultMessage> GetRoleForDdl()
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspRoleDdlSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    List<RoleModel> response = new List<RoleModel>();

                    try
                    {
                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                response.Add(MapToList(reader));
                            }
                        }

                        if (response != null)
                        {
                            return new ResultMessage() { StatusCode = MessageStatus.Success, MessageBody = response };
                        }
                        else
                        {
                            return new ResultMessage() { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception ex)
                    {
                        return new ResultMessage() { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }
        }
    }
}
