/*
 * Reads, inserts, updates and deletes employee transfer records through SQL Server stored
 * procedures, and returns each outcome as a ResultMessage instead of throwing. The connection
 * string is read once at construction. Each public method then opens its own connection, builds a
 * stored-procedure command with named parameters, and disposes both when it returns. The two read
 * methods share one select procedure and differ only in the parameter they pass and the mapper
 * they use: MapToList builds display DTOs with names, and MapToDetail builds an edit model with
 * raw ids and a typed date. The write methods treat a negative affected-row count as success.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using Microsoft.Extensions.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class EmployeeTransferRepository : IEmployeeTransferRepository
    {
        /// <summary>
        /// Set once in the constructor and reused by every method; no connection is kept open
        /// between calls.
        /// </summary>
        private readonly string _connectionString;

        public EmployeeTransferRepository(IConfiguration configuration)
        {
            // GetConnectionString reads the DefaultConnection entry of the ConnectionStrings
            // configuration section.
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// Lists the transfers the select procedure returns for one company, mapping each row with
        /// MapToList. Any exception from opening, reading or mapping is caught and returned as Fail
        /// with the exception text.
        /// </summary>
        public async Task<ResultMessage> GetAll(int companyId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspEmployeeTransferSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // Only @CompanyId is sent here, while GetEmployeeTransferDetails calls the
                    // same procedure with @TransferId, so the parameter passed is what separates
                    // the two queries.
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));
                    List<EmployeeTransferDto> response = new List<EmployeeTransferDto>();
                    try
                    {
                        // Opening inside the try turns a connection failure into a Fail result
                        // instead of an exception for the caller.
                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                // Rows are appended in the order the procedure returns them; a
                                // mapping error on any row abandons the whole list and returns
                                // Fail.
                                response.Add(MapToList(reader));
                            }

                        }
                        // response is created before the try, so zero rows still reach this branch
                        // and return Success with an empty list.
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
        /// Copies one reader row into a list DTO. Integer ids are cast directly, so a DBNull in any
        /// of them throws InvalidCastException, which GetAll returns as Fail. Only the two
        /// designation ids are nullable, and they become null on DBNull. Text columns go through
        /// ToString, so a DBNull there becomes an empty string rather than null. TransferDateString
        /// is taken as text, with no date parsing here.
        /// </summary>
        private EmployeeTransferDto MapToList(SqlDataReader reader)
        {
            EmployeeTransferDto item = new EmployeeTransferDto
            {
                TransferId = (int)reader["TransferId"],
                CompanyId = (int)reader["CompanyId"],
                TransferFromSiteId = (int)reader["TransferFromSiteId"],
                OldWorkOrderId = (int)reader["OldWorkOrderId"],
                OldDesignationId = Convert.IsDBNull(reader["OldDesignationId"]) ? null : (int)reader["OldDesignationId"],
                TransferToSiteId = (int)reader["TransferToSiteId"],
                NewWorkOrderId = (int)reader["NewWorkOrderId"],
                EmployeeId = (int)reader["EmployeeId"],
                NewDesignationId = Convert.IsDBNull(reader["NewDesignationId"])? null : (int)reader["NewDesignationId"],
                TransferDateString = reader["TransferDateString"].ToString(),
                OperationStatus = reader["OperationStatus"].ToString(),
                Narration = reader["Narration"].ToString(),
                FromSite = reader["FromSite"].ToString(),
                ToSite = reader["ToSite"].ToString(),
                FromWorkOrderNo = reader["FromWorkOrderNo"].ToString(),
                ToWorkOrderNo = reader["ToWorkOrderNo"].ToString(),
                EmployeeName = reader["EmployeeName"].ToString(),
                FromPartyName = reader["FromPartyName"].ToString(),
                ToPartyName = reader["ToPartyName"].ToString(),
                CompanyName = reader["CompanyName"].ToString(),
                OldDesignationName = reader["OldDesignationName"].ToString(),
                NewDesignationName = reader["NewDesignationName"].ToString()
            };

            return item;
        }

        /// <summary>
        /// Loads one transfer for editing. Each row read overwrites response, so if the procedure
        /// returns several rows the last one wins. Zero rows leave response null and give
        /// NoRecordFound.
        /// </summary>
        public async Task<ResultMessage> GetEmployeeTransferDetails(int transferId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspEmployeeTransferSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@TransferId", transferId));
                    // Null marks that no row was read, which the check after the loop relies on.
                    EmployeeTransferUpdateModel response = null;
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
        /// Builds the edit model from a row. Unlike MapToList, it reads TransferDate as a DateTime
        /// plus the FromPartyId and ToPartyId columns. The result set must contain these columns,
        /// or the reader's indexer throws IndexOutOfRangeException, which the caller returns as
        /// Fail. Only the designation ids may be DBNull; a DBNull in any other column here makes
        /// its cast throw.
        /// </summary>
        private EmployeeTransferUpdateModel MapToDetail(SqlDataReader reader)
        {
            EmployeeTransferUpdateModel item = new EmployeeTransferUpdateModel
            {
                TransferId = (int)reader["TransferId"],
                CompanyId = (int)reader["CompanyId"],
                TransferFromSiteId = (int)reader["TransferFromSiteId"],
                OldWorkOrderId = (int)reader["OldWorkOrderId"],
                OldDesignationId = Convert.IsDBNull(reader["OldDesignationId"]) ? null : (int)reader["OldDesignationId"],
                TransferToSiteId = (int)reader["TransferToSiteId"],
                NewWorkOrderId = (int)reader["NewWorkOrderId"],
                EmployeeId = (int)reader["EmployeeId"],
                NewDesignationId = Convert.IsDBNull(reader["NewDesignationId"]) ? null : (int)reader["NewDesignationId"],
                TransferDate = (DateTime)reader["TransferDate"],
                FromPartyId = (int)reader["FromPartyId"],
                ToPartyId = (int)reader["ToPartyId"]
            };
            return item;
        }

        /// <summary>
        /// Saves a new transfer with the insert procedure, passing every model field except
        /// TransferId. The result depends only on the affected-row count. ExecuteNonQueryAsync
        /// returns -1 when no row count is reported, for example when the procedure sets NOCOUNT
        /// on. Any negative value is returned as Success with that number as the body, while zero
        /// or more gives NoRecordFound.
        /// </summary>
        public async Task<ResultMessage> InsertEmployeeTransfer(EmployeeTransferModel objEmployeeTransfer)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspEmployeeTransferInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", objEmployeeTransfer.CompanyId));
                    cmd.Parameters.Add(new SqlParameter("@TransferFromSiteId", objEmployeeTransfer.TransferFromSiteId));
                    cmd.Parameters.Add(new SqlParameter("@OldWorkOrderId", objEmployeeTransfer.OldWorkOrderId));
                    cmd.Parameters.Add(new SqlParameter("@OldDesignationId", objEmployeeTransfer.OldDesignationId));
                    cmd.Parameters.Add(new SqlParameter("@TransferToSiteId", objEmployeeTransfer.TransferToSiteId));
                    cmd.Parameters.Add(new SqlParameter("@NewWorkOrderId", objEmployeeTransfer.NewWorkOrderId));
                    cmd.Parameters.Add(new SqlParameter("@EmployeeId", objEmployeeTransfer.EmployeeId));
                    cmd.Parameters.Add(new SqlParameter("@NewDesignationId", objEmployeeTransfer.NewDesignationId));
                    cmd.Parameters.Add(new SqlParameter("@TransferDate", objEmployeeTransfer.TransferDate));
                    cmd.Parameters.Add(new SqlParameter("@OperationStatus", objEmployeeTransfer.OperationStatus));
                    cmd.Parameters.Add(new SqlParameter("@Narration", objEmployeeTransfer.Narration));
                    // With CommandType.StoredProcedure, SqlClient binds these values to the
                    // procedure's parameters by name, so each name must match the procedure's
                    // declaration.
                    cmd.Parameters.Add(new SqlParameter("@UserId", objEmployeeTransfer.UserId));
                    try
                    {
                        await sql.OpenAsync();
                        int i = await cmd.ExecuteNonQueryAsync();
                        // For example, -1 yields Success with body -1, while a count of 1 yields
                        // NoRecordFound.
                        if (i < 0)
                        {
                            return new ResultMessage() { StatusCode = MessageStatus.Success, MessageBody = i };
                        }
                        else
                        {
                            return new ResultMessage() { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception ex)
                    {
                        // Every exception here, whatever its cause, is returned with status
                        // DuplicateRecord and the exception message as the body.
                        return new ResultMessage() { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites the transfer identified by TransferId. It sends the same fields as
        /// InsertEmployeeTransfer plus the id, and reads the outcome the same way: a negative count
        /// is Success, zero or more is NoRecordFound, and any exception is DuplicateRecord.
        /// </summary>
        public async Task<ResultMessage> UpdateEmployeeTransfer(EmployeeTransferModel objEmployeeTransfer)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspEmployeeTransferUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // TransferId selects the row to change; the remaining parameters carry its new
                    // values.
                    cmd.Parameters.Add(new SqlParameter("@TransferId", objEmployeeTransfer.TransferId));
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", objEmployeeTransfer.CompanyId));
                    cmd.Parameters.Add(new SqlParameter("@TransferFromSiteId", objEmployeeTransfer.TransferFromSiteId));
                    cmd.Parameters.Add(new SqlParameter("@OldWorkOrderId", objEmployeeTransfer.OldWorkOrderId));
                    cmd.Parameters.Add(new SqlParameter("@OldDesignationId", objEmployeeTransfer.OldDesignationId));
                    cmd.Parameters.Add(new SqlParameter("@TransferToSiteId", objEmployeeTransfer.TransferToSiteId));
                    cmd.Parameters.Add(new SqlParameter("@NewWorkOrderId", objEmployeeTransfer.NewWorkOrderId));
                    cmd.Parameters.Add(new SqlParameter("@EmployeeId", objEmployeeTransfer.EmployeeId));
                    cmd.Parameters.Add(new SqlParameter("@NewDesignationId", objEmployeeTransfer.NewDesignationId));
                    cmd.Parameters.Add(new SqlParameter("@TransferDate", objEmployeeTransfer.TransferDate));
                    cmd.Parameters.Add(new SqlParameter("@OperationStatus", objEmployeeTransfer.OperationStatus));
                    cmd.Parameters.Add(new SqlParameter("@Narration", objEmployeeTransfer.Narration));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objEmployeeTransfer.UserId));
                    try
                    {
                        await sql.OpenAsync();
                        int i = await cmd.ExecuteNonQueryAsync();
                        // Same rule as the insert: for example, -1 becomes Success and 0 becomes
                        // NoRecordFound.
                        if (i < 0)
                        {
                            return new ResultMessage() { StatusCode = MessageStatus.Success, MessageBody = i };
                        }
                        else
                        {
                            return new ResultMessage() { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception ex)
                    {
                        return new ResultMessage() { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
                    }
                }
            }
        }

        /// <summary>
        /// Removes one transfer by id with the delete procedure. The row-count rule matches the
        /// write methods, but an exception here returns Fail rather than DuplicateRecord.
        /// </summary>
        public async Task<ResultMessage> DeleteEmployeeTransfer(int transferId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspEmployeeTransferDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@TransferId", transferId));
                    try
                    {
                        await sql.OpenAsync();
                        int i = await cmd.ExecuteNonQueryAsync();
                        // A negative count such as -1 is Success. A reported count of 0, for
                        // example when no row had this id, is NoRecordFound.
                        if (i < 0)
                        {
                            return new ResultMessage() { StatusCode = MessageStatus.Success, MessageBody = i };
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
