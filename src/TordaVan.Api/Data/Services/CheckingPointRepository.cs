/*
 * Reads and writes checking point records through SQL Server stored procedures and reports each
 * outcome as a ResultMessage. The two read methods share udspCheckingPointSelect and the MapToList
 * mapper, and differ only in whether @CheckingPointId is supplied. The insert, update and delete
 * methods run a non-query procedure and choose a status from the count it returns. Each call opens
 * its own connection from the string captured at construction. Exceptions are caught and returned
 * as a status carrying the exception message rather than thrown.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class CheckingPointRepository : ICheckingPointRepository
    {
        /// <summary>
        /// Set once from the DefaultConnection entry and shared by all five public methods.
        /// </summary>
        private readonly string _connectionString;
        public CheckingPointRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }
        /// <summary>
        /// Calls udspCheckingPointSelect with no parameters and returns every row it yields as a
        /// List of CheckingPointModel.
        /// </summary>
        public async Task<ResultMessage> GetAll()
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspCheckingPointSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    List<CheckingPointModel> response = new List<CheckingPointModel>();
                    try
                    {
                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            // With no rows the list stays empty, and the result is still Success
                            // with that empty list as its body.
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
                        // Errors from opening, executing or mapping all arrive here and become
                        // Fail with only the message text.
                        return new ResultMessage() { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }
        }

        /// <summary>
        /// Used by both read methods, so the select procedure must return these three columns
        /// whether or not an id is passed; a NULL CheckingPointId makes the int cast throw, which
        /// the caller's catch turns into Fail.
        /// </summary>
        private CheckingPointModel MapToList(SqlDataReader reader)
        {
            return new CheckingPointModel()
            {
                CheckingPointId = (int)reader["CheckingPointId"],
                CheckingPointFor = reader["CheckingPointFor"].ToString(),
                CheckingPoint = reader["CheckingPoint"].ToString(),

            };
        }

        public async Task<ResultMessage> GetCheckingPointDetails(int CheckingPointId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspCheckingPointSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CheckingPointId", CheckingPointId));

                    List<CheckingPointModel> response = new List<CheckingPointModel>();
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
        /// <summary>
        /// Sends only the two text fields, since the model's CheckingPointId is not passed to
        /// udspCheckingPointInsert.
        /// </summary>
        public async Task<ResultMessage> InsertCheckingPoint(CheckingPointModel objCheckingPoint)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspCheckingPointInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CheckingPointFor", objCheckingPoint.CheckingPointFor));
                    cmd.Parameters.Add(new SqlParameter("@CheckingPoint", objCheckingPoint.CheckingPoint));
                    try
                    {
                        await sql.OpenAsync();
                        // ExecuteNonQueryAsync returns the affected-row count, or -1 when the
                        // procedure reports no count (for example under SET NOCOUNT ON); only a
                        // negative value is reported as Success with that number as body, and zero
                        // or a positive count yields NoRecordFound.
                        int response = await cmd.ExecuteNonQueryAsync();
                        if (response < 0)
                        
                            return new ResultMessage() { StatusCode = MessageStatus.Success, MessageBody = response };

                        else
                        
                            return new ResultMessage() { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        
                    }
                    catch (Exception ex)
                    {
                        // Every exception here, whatever its cause, is reported as DuplicateRecord
                        // with the exception message; the delete method uses Fail for the same
                        // case.
                        return new ResultMessage() { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
                    }
                }
            }
        }
    
        /// <summary>
        /// Passes the id plus both text fields to udspCheckingPointUpdate and applies the same
        /// count-sign rule and DuplicateRecord catch as the insert.
        /// </summary>
        public async Task<ResultMessage> UpdateCheckingPoint(CheckingPointModel objCheckingPoint)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspCheckingPointUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CheckingPointId", objCheckingPoint.CheckingPointId));
                    cmd.Parameters.Add(new SqlParameter("@CheckingPointFor", objCheckingPoint.CheckingPointFor));
                    cmd.Parameters.Add(new SqlParameter("@CheckingPoint", objCheckingPoint.CheckingPoint));
                    try
                    {
                        await sql.OpenAsync();
                        int response = await cmd.ExecuteNonQueryAsync();
                        // Example: a count of -1 gives Success with body -1, while a count of 1
                        // gives NoRecordFound.
                        if (response < 0)

                            return new ResultMessage() { StatusCode = MessageStatus.Success, MessageBody = response };

                        else

                            return new ResultMessage() { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };

                    }
                    catch (Exception ex)
                    {
                        return new ResultMessage() { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
                    }
                }
            }
        }

        /// <summary>
        /// Deletes by id with the same count-sign rule as insert and update, but an exception gives
        /// Fail instead of DuplicateRecord.
        /// </summary>
        public async Task<ResultMessage> DeleteCheckingPoint(int CheckingPointId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspCheckingPointDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CheckingPointId", CheckingPointId));
                    try
                    {
                        await sql.OpenAsync();
                        int response = await cmd.ExecuteNonQueryAsync();
                        if (response < 0)
                        
                            return new ResultMessage() { StatusCode = MessageStatus.Success, MessageBody = response };
                        else
                        
                            return new ResultMessage() { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                       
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
