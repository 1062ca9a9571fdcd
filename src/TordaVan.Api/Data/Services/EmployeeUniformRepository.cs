/*
 * Reads and writes employee uniform issue records in SQL Server through stored procedures, and
 * returns every outcome wrapped in a ResultMessage instead of throwing. Each public method opens
 * its own connection from the stored connection string, runs one procedure, and disposes the
 * command and connection when it returns. The three reads share one select procedure and differ
 * only in the single parameter they send and the private mapper that turns each reader row into a
 * DTO or model. Writes judge success by the count ExecuteNonQueryAsync returns, and exceptions
 * inside the try blocks become Fail or DuplicateRecord results carrying the exception message.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace TordaVan.Api.Data.Services
{
    public class EmployeeUniformRepository : IEmployeeUniformRepository
    {
        #region "Fileds"
        /// <summary>
        /// Set once in the constructor and shared by every method; no connection object is kept
        /// between calls, so this string is the repository's only state.
        /// </summary>
        private readonly string _connectionString;
        #endregion

        #region "Constructor"
        public EmployeeUniformRepository(IConfiguration configuration)
        {
            // Reads the DefaultConnection entry of the ConnectionStrings configuration section
            // once; no connection is opened here.
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }
        #endregion

        #region "GetAll"
        /// <summary>
        /// Returns every row the select procedure yields for one company, each mapped by MapToList,
        /// as a list in reader order. An empty result still comes back as Success with an empty
        /// list, because the list is created before the query runs.
        /// </summary>
        public async Task<ResultMessage> GetAll(int companyId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                // The using blocks dispose the command and connection on every return path,
                // including the returns inside try and catch.
                using (SqlCommand cmd = new SqlCommand("udspEmployeeUniformSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // Only @CompanyId is sent; the other two reads call the same procedure with
                    // @EmployeeUniformId or @EmployeeId instead.
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));

                    List<EmployeeUniformDto> response = new List<EmployeeUniformDto>();

                    try
                    {
                        // Opening inside the try means connection failures, like procedure and
                        // mapping errors, are returned as Fail rather than thrown to the caller.
                        await sql.OpenAsync();

                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                // A row with a NULL in any column cast directly to int or DateTime
                                // throws InvalidCastException here, which abandons the whole list
                                // and yields Fail.
                                response.Add(MapToList(reader));
                            }
                        }


                        if (response != null)
                        {
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response };
                        }
                        else
                        {
                            // The body carries the status value itself rather than a message text.
                            return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception exception)
                    {
                        // Only the exception message is passed on; the exception type and stack
                        // trace are dropped.
                        return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = exception.Message };
                    }
                }
            }
        }
        #endregion

        #region "MaptoList"
        /// <summary>
        /// Maps one reader row by column name, so the procedure must return every column listed; a
        /// missing column makes the indexer throw IndexOutOfRangeException. String fields go
        /// through ToString, which turns a database NULL into an empty string, while DateOfReturn
        /// is the only field here that maps NULL to null.
        /// </summary>
        private EmployeeUniformDto MapToList(SqlDataReader reader)
        {
            return new EmployeeUniformDto
            {
                EmployeeUniformId = (int)reader["EmployeeUniformId"],
                CompanyId = (int)reader["CompanyId"],
                PartyId = (int)reader["PartyId"],
                SiteId = (int)reader["SiteId"],
                WorkOrderId = (int)reader["WorkOrderId"],
                EmployeeId = (int)reader["EmployeeId"],
                UniformIds = reader["UniformIds"].ToString(),
                DateOfIssue = (DateTime)reader["DateOfIssue"],
                DateOfReturn = Convert.IsDBNull(reader["DateOfReturn"]) ? null : (DateTime?)reader["DateOfReturn"],
                ReturnReason = reader["ReturnReason"].ToString(),
                UniformName = reader["UniformName"].ToString(),
                CompanyName = reader["CompanyName"].ToString(),
                PartyName = reader["PartyName"].ToString(),
                SiteName = reader["SiteName"].ToString(),
                WorkOrderNo = reader["WorkOrderNo"].ToString(),
                EmployeeName = reader["EmployeeName"].ToString(),
                DateOfIssueString = reader["DateOfIssueString"].ToString(),
                DateOfReturnString = reader["DateOfReturnString"].ToString(),
                NoOfSets = reader["NoOfSets"].ToString(),
                Remarks = reader["Remarks"].ToString()
            };
        }
        #endregion

        #region "GetEmployeeUniformDetails"
        /// <summary>
        /// Fetches one record by its id. If the procedure yields several rows, the loop overwrites
        /// response each time, so the last row read is returned: with rows A, B and C only C
        /// survives. No rows leaves response null and gives NoRecordFound.
        /// </summary>
        public async Task<ResultMessage> GetEmployeeUniformDetails(int employeeUniformId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspEmployeeUniformSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@EmployeeUniformId", employeeUniformId));

                    EmployeeUniformModel response = null;

                    try
                    {
                        await sql.OpenAsync();

                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                response = MapToDetail(reader);
                            }
                        }


                        if (response != null)
                        {
                            // MessageBody holds an EmployeeUniformModel here but an
                            // EmployeeUniformDto or a list of them in the other reads, so callers
                            // must know which call they made before casting it.
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response };
                        }
                        else
                        {
                            return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception exception)
                    {
                        return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = exception.Message };
                    }
                }
            }
        }
        #endregion

        #region "MaptoDetail"
        /// <summary>
        /// Builds the model from a narrower column set than MapToList: it reads Gender, which
        /// neither DTO mapper reads, and leaves the return date, return reason and display names
        /// unset.
        /// </summary>
        private EmployeeUniformModel MapToDetail(SqlDataReader reader)
        {
            return new EmployeeUniformModel
            {
                EmployeeUniformId = (int)reader["EmployeeUniformId"],
                CompanyId = (int)reader["CompanyId"],
                PartyId = (int)reader["PartyId"],
                SiteId = (int)reader["SiteId"],
                WorkOrderId = (int)reader["WorkOrderId"],
                EmployeeId = (int)reader["EmployeeId"],
                UniformIds = reader["UniformIds"].ToString(),
                DateOfIssue = (DateTime)reader["DateOfIssue"],                
                UniformName = reader["UniformName"].ToString(),
                Gender = reader["Gender"].ToString(),                
                NoOfSets = reader["NoOfSets"].ToString(),
                Remarks = reader["Remarks"].ToString()
            };
        }
        #endregion

        #region "GetEmployeeUniformByEmpId"
        /// <summary>
        /// Looks up a record by employee; as in GetEmployeeUniformDetails, the last row read wins
        /// when several match.
        /// </summary>
        public async Task<ResultMessage> GetEmployeeUniformByEmpId(int EmployeeId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspEmployeeUniformSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@EmployeeId", EmployeeId));

                    // Starts from a fresh DTO rather than null, so after an empty read response is
                    // still non-null and the EmployeeUniformId check below, not the null check, is
                    // what reports NoRecordFound.
                    EmployeeUniformDto response = new EmployeeUniformDto();

                    try
                    {
                        await sql.OpenAsync();

                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                response = MapToDetailBy(reader);
                            }
                        }


                        if (response != null)
                        {
                            // A DTO that no row was mapped into keeps its unset EmployeeUniformId,
                            // so 0 here is taken to mean that no row came back.
                            if (response.EmployeeUniformId == 0)
                            {
                                return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                            }
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response };
                        }
                        else
                        {
                            return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception exception)
                    {
                        return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = exception.Message };
                    }
                }
            }
        }
        #endregion

        #region "MaptoDetailBy"
        /// <summary>
        /// Reads the same columns as MapToList up to EmployeeName, but not the issue and return
        /// date strings, NoOfSets or Remarks, which this mapper does not set on the returned DTO.
        /// </summary>
        private EmployeeUniformDto MapToDetailBy(SqlDataReader reader)
        {
            return new EmployeeUniformDto
            {
                EmployeeUniformId = (int)reader["EmployeeUniformId"],
                CompanyId = (int)reader["CompanyId"],
                PartyId = (int)reader["PartyId"],
                SiteId = (int)reader["SiteId"],
                WorkOrderId = (int)reader["WorkOrderId"],
                EmployeeId = (int)reader["EmployeeId"],
                UniformIds = reader["UniformIds"].ToString(),
                DateOfIssue = (DateTime)reader["DateOfIssue"],
                DateOfReturn = Convert.IsDBNull(reader["DateOfReturn"]) ? null : (DateTime?)reader["DateOfReturn"],
                ReturnReason = reader["ReturnReason"].ToString(),
                UniformName = reader["UniformName"].ToString(),
                CompanyName = reader["CompanyName"].ToString(),
                PartyName = reader["PartyName"].ToString(),
                SiteName = reader["SiteName"].ToString(),
                WorkOrderNo = reader["WorkOrderNo"].ToString(),
                EmployeeName = reader["EmployeeName"].ToString(),
            };
        }
        #endregion

        #region "InsertEmployeeUniform"
        /// <summary>
        /// Adds an issue record from the model's values plus UserId; EmployeeUniformId,
        /// DateOfReturn and ReturnReason are not sent.
        /// </summary>
        public async Task<ResultMessage> InsertEmployeeUniform(EmployeeUniformModel objEmployeeUniform)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspEmployeeUniformInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", objEmployeeUniform.CompanyId));
                    cmd.Parameters.Add(new SqlParameter("@PartyId", objEmployeeUniform.PartyId));
                    cmd.Parameters.Add(new SqlParameter("@SiteId", objEmployeeUniform.SiteId));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", objEmployeeUniform.WorkOrderId));
                    cmd.Parameters.Add(new SqlParameter("@EmployeeId", objEmployeeUniform.EmployeeId));
                    cmd.Parameters.Add(new SqlParameter("@UniformIds", objEmployeeUniform.UniformIds));
                    cmd.Parameters.Add(new SqlParameter("@DateOfIssue", objEmployeeUniform.DateOfIssue));
                    cmd.Parameters.Add(new SqlParameter("@NoOfSets", objEmployeeUniform.NoOfSets));
                    cmd.Parameters.Add(new SqlParameter("@Remarks", objEmployeeUniform.Remarks));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objEmployeeUniform.UserId));
                    

                    try
                    {
                        await sql.OpenAsync();

                        // ExecuteNonQueryAsync returns the affected-row count, or -1 when the
                        // procedure suppresses counts, for instance with SET NOCOUNT ON, or runs
                        // no insert, update or delete.
                        int response = await cmd.ExecuteNonQueryAsync();

                        // Only a negative count counts as success, so success depends on the
                        // procedure suppressing row counts; a count of 0 or more, such as 1 for
                        // one inserted row, is returned as NoRecordFound. On success the body is
                        // the count itself, such as -1.
                        if (response < 0)
                        {
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response };
                        }
                        else
                        {
                            return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception exception)
                    {
                        // Every exception here, whether from a constraint or from a lost
                        // connection, is reported as DuplicateRecord with its message.
                        return new ResultMessage { StatusCode = MessageStatus.DuplicateRecord, MessageBody = exception.Message };
                    }
                }
            }
        }
        #endregion

        #region "UpdateEmployeeUniform"
        /// <summary>
        /// Rewrites the issue fields of the record identified by EmployeeUniformId; return date and
        /// reason are not part of this call, and UpdateEmployeeUniformReturn sends those instead.
        /// </summary>
        public async Task<ResultMessage> UpdateEmployeeUniform(EmployeeUniformModel objEmployeeUniform)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspEmployeeUniformUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@EmployeeUniformId", objEmployeeUniform.EmployeeUniformId));
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", objEmployeeUniform.CompanyId));
                    cmd.Parameters.Add(new SqlParameter("@PartyId", objEmployeeUniform.PartyId));
                    cmd.Parameters.Add(new SqlParameter("@SiteId", objEmployeeUniform.SiteId));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", objEmployeeUniform.WorkOrderId));
                    cmd.Parameters.Add(new SqlParameter("@EmployeeId", objEmployeeUniform.EmployeeId));
                    cmd.Parameters.Add(new SqlParameter("@UniformIds", objEmployeeUniform.UniformIds));
                    cmd.Parameters.Add(new SqlParameter("@DateOfIssue", objEmployeeUniform.DateOfIssue));                    
                    cmd.Parameters.Add(new SqlParameter("@NoOfSets", objEmployeeUniform.NoOfSets));
                    cmd.Parameters.Add(new SqlParameter("@Remarks", objEmployeeUniform.Remarks));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objEmployeeUniform.UserId));

                    try
                    {
                        await sql.OpenAsync();

                        int response = await cmd.ExecuteNonQueryAsync();

                        // Same rule as insert: a negative count is Success and any count of 0 or
                        // more is NoRecordFound.
                        if (response < 0)
                        {
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response };
                        }
                        else
                        {
                            return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception exception)
                    {
                        // As with insert, any exception is reported as DuplicateRecord.
                        return new ResultMessage { StatusCode = MessageStatus.DuplicateRecord, MessageBody = exception.Message };
                    }
                }
            }
        }
        #endregion

        #region "DeleteEmployeeUniform"
        /// <summary>
        /// Removes one record by id through its own procedure and applies the same negative-count
        /// rule for success.
        /// </summary>
        public async Task<ResultMessage> DeleteEmployeeUniform(int employeeUniformId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspEmployeeUniformDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@EmployeeUniformId", employeeUniformId));

                    try
                    {
                        await sql.OpenAsync();

                        int response = await cmd.ExecuteNonQueryAsync();

                        if (response < 0)
                        {
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response };
                        }
                        else
                        {
                            return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }

                    }
                    catch (Exception exception)
                    {
                        // Unlike insert and the two updates, a failed delete is reported as Fail,
                        // not DuplicateRecord.
                        return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = exception.Message };
                    }
                }
            }

        }
        #endregion

        #region "UpdateEmployeeUniformReturn"
        /// <summary>
        /// Records a return against an existing issue, sending only the id, DateOfReturn and
        /// ReturnReason from the model; its other fields are ignored.
        /// </summary>
        public async Task<ResultMessage> UpdateEmployeeUniformReturn(EmployeeUniformModel objEmployeeUniform)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspEmployeeUniformReturnUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@EmployeeUniformId", objEmployeeUniform.EmployeeUniformId));
                    cmd.Parameters.Add(new SqlParameter("@DateOfReturn", objEmployeeUniform.DateOfReturn));
                    cmd.Parameters.Add(new SqlParameter("@ReturnReason", objEmployeeUniform.ReturnReason));
                    
                    try
                    {
                        await sql.OpenAsync();

                        int response = await cmd.ExecuteNonQueryAsync();

                        // Same negative-count rule as the other writes, so a procedure that
                        // reports one updated row yields NoRecordFound.
                        if (response < 0)
                        {
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response };
                        }
                        else
                        {
                            return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception exception)
                    {
                        // Any exception, including one raised while opening the connection, is
                        // reported as DuplicateRecord.
                        return new ResultMessage { StatusCode = MessageStatus.DuplicateRecord, MessageBody = exception.Message };
                    }
                }
            }
        }
        #endregion
    }
}
