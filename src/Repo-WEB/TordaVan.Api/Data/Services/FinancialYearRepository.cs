/*
 * Reads and writes financial-year records through SQL Server stored procedures, and wraps every
 * outcome in a ResultMessage that carries a MessageStatus and a body. Each public method builds
 * its own connection from the stored connection string, runs one procedure, and disposes the
 * command and connection before returning. Calls therefore share no state beyond that string and
 * can run in any order. Read methods turn rows into FinancialYearModel objects through MapToList,
 * while write methods judge the outcome from the value ExecuteNonQueryAsync returns. Exceptions
 * raised inside each try block are caught and returned as a status plus the exception message
 * instead of being thrown.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Data;

namespace TordaVan.Api.Data.Services
{
    public class FinancialYearRepository : IFinancialYearRepository
    {
        /// <summary>
        /// Set once in the constructor and only read afterwards; every method creates a fresh
        /// SqlConnection from it.
        /// </summary>
        private readonly string _connectionString;
        public FinancialYearRepository(IConfiguration configuration)
        {
            // Looks up the "DefaultConnection" entry in the ConnectionStrings section of
            // configuration; a missing entry is not detected here but only when a method tries to
            // open a connection.
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }
        /// <summary>
        /// Calls udspFinancialYearSelect without any parameter, the same procedure that
        /// GetFinancialYearDetails calls with an id.
        /// </summary>
        public async Task<ResultMessage> GetAll()
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspFinancialYearSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // Created before the try, so a result set with no rows still returns Success
                    // with an empty list.
                    List<FinancialYearModel> response = new List<FinancialYearModel>();
                    try
                    {
                        // Opening inside the try means a connection failure becomes a Fail result
                        // rather than an exception for the caller.
                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                response.Add(MapToList(reader));                     
                            }
                        }
                        if (response != null)
                            return new ResultMessage() { StatusCode = MessageStatus.Success, MessageBody = response };
                        else
                            return new ResultMessage() { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                    }
                    catch (Exception ex)
                    {
                        // Any exception ends here, including a cast failure thrown from MapToList,
                        // and the caller receives Fail with the exception text as the body.
                        return new ResultMessage() { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }
        }
        /// <summary>
        /// Reads columns by name, so every procedure passed through it must return FinancialYearId
        /// and FinancialYear. FinancialYearId must hold a non-null int or the cast throws, while
        /// FinancialYear is converted with ToString. Other model fields keep their default values.
        /// </summary>
        private FinancialYearModel MapToList(SqlDataReader reader)
        {
            var detailObj = new FinancialYearModel();        
            detailObj.FinancialYearId = (int)reader["FinancialYearId"];
            detailObj.FinancialYear = reader["FinancialYear"].ToString();          
            return detailObj;
        }
        public async Task<ResultMessage> GetFinancialYearDetails(int financialYearId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspFinancialYearSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // Passing the id narrows the same procedure that GetAll uses to the requested
                    // year.
                    cmd.Parameters.Add(new SqlParameter("@FinancialYearId", financialYearId));
                    FinancialYearModel response = null;
                    try
                    {
                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                // Each row read overwrites response, so if several rows come back
                                // the last one is returned; zero rows leave it null and produce
                                // NoRecordFound.
                                response = MapToList(reader);
                            }
                        }
                        if (response != null)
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
        public async Task<ResultMessage> InsertFinancialYear(FinancialYearModel objFinancialYear)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspFinancialYearInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // Only the year text and UserId are sent; the id is not passed, so the
                    // procedure is left to assign it.
                    cmd.Parameters.Add(new SqlParameter("@FinancialYear", objFinancialYear.FinancialYear));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objFinancialYear.UserId));
                  
                    try
                    {
                        await sql.OpenAsync();                      
                        int rows = await cmd.ExecuteNonQueryAsync();
                        // Success is reported only for a negative value. ExecuteNonQueryAsync
                        // returns -1 when the procedure reports no row count, so that case returns
                        // Success with body -1. A reported count of 1 instead leads to
                        // NoRecordFound.
                        if (rows < 0)
                            return new ResultMessage() { StatusCode = MessageStatus.Success, MessageBody = rows };
                        else
                            return new ResultMessage() { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                    }
                    catch (Exception ex)
                    {
                        // Every exception, not just a key clash, is reported as DuplicateRecord,
                        // with the exception message as the body.
                        return new ResultMessage() { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
                    }
                }
            }
        }
        public async Task<ResultMessage> UpdateFinancialYear(FinancialYearModel objFinancialYear)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspFinancialYearUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // The id selects the row to change, while the year text and UserId carry the
                    // new values.
                    cmd.Parameters.Add(new SqlParameter("@FinancialYearId", objFinancialYear.FinancialYearId));
                    cmd.Parameters.Add(new SqlParameter("@FinancialYear", objFinancialYear.FinancialYear));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objFinancialYear.UserId));
                    try
                    {
                        await sql.OpenAsync();
                        int rows = await cmd.ExecuteNonQueryAsync();
                        // Uses the same sign test as the insert, so only a negative return counts
                        // as Success.
                        if (rows < 0)
                            return new ResultMessage() { StatusCode = MessageStatus.Success, MessageBody = rows };
                        else
                            return new ResultMessage() { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                    }
                    catch (Exception ex)
                    {
                        // As with the insert, any failure is returned as DuplicateRecord with the
                        // exception message.
                        return new ResultMessage() { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
                    }
                }
            }
        }
        public async Task<ResultMessage> DeleteFinancialYear(int financialYearId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspFinancialYearDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // The only parameter is the id of the row to remove.
                    cmd.Parameters.Add(new SqlParameter("@FinancialYearId", financialYearId));
                    try
                    {
                        await sql.OpenAsync();
                        int rows = await cmd.ExecuteNonQueryAsync();
                        if (rows < 0)
                            return new ResultMessage() { StatusCode = MessageStatus.Success, MessageBody = rows };
                        else
                            return new ResultMessage() { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                    }
                    catch (Exception ex)
                    {
                        // Unlike insert and update, a failure during delete is reported as Fail
                        // rather than DuplicateRecord.
                        return new ResultMessage() { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }
        }

        /// <summary>
        /// Fills a list for a drop-down from a separate procedure; since rows go through MapToList,
        /// that procedure must return the same two columns as the select procedure.
        /// </summary>
        public async Task<ResultMessage> GetFinancialYearForDdl()
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspFinancialYearDdlSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    List<FinancialYearModel> response = new List<FinancialYearModel>();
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
                        // The list is never null at this point, so an empty drop-down source is
                        // still returned as Success.
                        if (response != null)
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
