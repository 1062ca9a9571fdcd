/*
 * Reads and writes employee tour expense records in SQL Server through stored procedures,
 * returning most results wrapped in a ResultMessage whose StatusCode says how the call went. Each
 * public method opens its own connection from the stored connection string, builds a
 * stored-procedure command, fills its parameters from the arguments and disposes both when done,
 * so calls share nothing but that string. The two read methods call the same select procedure, one
 * filtered by company and one by trip, and turn each row into an object through a private mapper.
 * Insert and update catch failures into a result, while delete and approval let exceptions reach
 * the caller.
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
    /// <summary>
    /// Callers see failures as a Fail or DuplicateRecord status with the exception message as the
    /// body, except for the two methods that return a plain Task.
    /// </summary>
    public class EmployeeTourExpenseRepository : IEmployeeTourExpenseRepository
    {
        /// <summary>
        /// Read once in the constructor and reused by every method; if the configuration has no
        /// DefaultConnection entry it holds null, and no check is made here.
        /// </summary>
        private readonly string _connectionString;
        /// <summary>
        /// Looks up the entry named DefaultConnection in the ConnectionStrings section of the
        /// configuration.
        /// </summary>
        public EmployeeTourExpenseRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }
        /// <summary>
        /// Returns every row the select procedure yields for the company as a list of
        /// EmployeeTourExpenseDto in reader order; the list is created before the try, so when no
        /// rows match the result is Success with an empty list.
        /// </summary>
        public async Task<ResultMessage> GetAll(int companyId)
        {
            // The using blocks dispose the command and connection when the method returns,
            // including when it returns from inside the catch.
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspEmployeeTourExpenseSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // Only @CompanyId is sent here, while GetEmployeeTourExpenseDetails calls the
                    // same procedure with only @TripId.
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));
                    List<EmployeeTourExpenseDto> response = new List<EmployeeTourExpenseDto>();
                    try
                    {
                        // Opening inside the try means an unreachable server or bad connection
                        // string comes back as a Fail result carrying the exception message
                        // instead of throwing.
                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                // Each row is mapped as it is read; a cast failure in MapToList on
                                // any row abandons the whole list and lands in the catch below.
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
                    catch (Exception e)
                    {
                        // Any exception, from opening, reading or mapping, becomes Fail with only
                        // its Message text; the stack trace is not kept.
                        return new ResultMessage() { StatusCode = MessageStatus.Fail, MessageBody = e.Message };
                    }
                }
            }
        }
        /// <summary>
        /// Builds the list view of a row, including the joined name columns and preformatted date
        /// strings that MapToDetail does not read, so a missing column makes the reader indexer
        /// throw. The five id columns are cast straight to int, so a NULL in any of them throws
        /// InvalidCastException; the nullable dates, amounts and ApprovedBy are checked with
        /// Convert.IsDBNull first and become null. Text columns go through ToString, so a NULL text
        /// value comes out as an empty string rather than null.
        /// </summary>
        private EmployeeTourExpenseDto MapToList(SqlDataReader reader)
        {
            EmployeeTourExpenseDto objEmployee = new EmployeeTourExpenseDto()
            {
                TripId = (int)reader["TripId"],
                PartyId = (int)reader["PartyId"],
                SiteId = (int)reader["SiteId"],
                WorkOrderId = (int)reader["WorkOrderId"],
                UserId = (int)reader["UserId"],
                LocationOfStay = reader["LocationOfStay"].ToString(),
                DepartureDate = Convert.IsDBNull(reader["DepartureDate"]) ? null : (DateTime?)reader["DepartureDate"],
                ArrivalDate = Convert.IsDBNull(reader["ArrivalDate"]) ? null : (DateTime?)reader["ArrivalDate"],
                ImprestAmount = Convert.IsDBNull(reader["ImprestAmount"]) ? null : (decimal?)reader["ImprestAmount"],
                TotalExpense = Convert.IsDBNull(reader["TotalExpense"]) ? null : (decimal?)reader["TotalExpense"],
                ApprovedBy = Convert.IsDBNull(reader["ApprovedBy"]) ? null : (int?)reader["ApprovedBy"],
                ApprovedDate = Convert.IsDBNull(reader["ApprovedDate"]) ? null : (DateTime?)reader["ApprovedDate"],
                ApprovedExpense = Convert.IsDBNull(reader["ApprovedExpense"]) ? null : (decimal?)reader["ApprovedExpense"],
                ApproverRemarks = reader["ApproverRemarks"].ToString(),
                PartyName = reader["PartyName"].ToString(),
                SiteName = reader["SiteName"].ToString(),
                WorkOrderNo = reader["WorkOrderNo"].ToString(),
                EmployeeName = reader["EmployeeName"].ToString(),
                ApprovedByName = reader["ApprovedByName"].ToString(),
                DepartureDateString = reader["DepartureDateString"].ToString(),
                ArrivalDateString = reader["ArrivalDateString"].ToString(),
                ApprovedDateString = reader["ApprovedDateString"].ToString(),
                CompanyName = reader["CompanyName"].ToString()

            };
            return objEmployee;
        }



        /// <summary>
        /// Returns a single EmployeeTourExpenseModel for the trip; if the procedure returns several
        /// rows, each overwrites the previous one, so the last row read wins. With no rows,
        /// response stays null and the result is NoRecordFound.
        /// </summary>
        public async Task<ResultMessage> GetEmployeeTourExpenseDetails(int tripId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspEmployeeTourExpenseSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@TripId", tripId));
                    // Null is the marker the check after the loop uses to tell an empty result
                    // from a found row.
                    EmployeeTourExpenseModel response = null;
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
                    catch (Exception e)
                    {
                        // Same handling as GetAll: any failure, including a missing column or a
                        // NULL id column in MapToDetail, returns Fail with the message.
                        return new ResultMessage() { StatusCode = MessageStatus.Fail, MessageBody = e.Message };
                    }
                }
            }
        }
        /// <summary>
        /// Maps a row to EmployeeTourExpenseModel, the same type Insert and Update take, with the
        /// same null handling as MapToList but without the name and formatted date columns.
        /// </summary>
        private EmployeeTourExpenseModel MapToDetail(SqlDataReader reader)
        {
            EmployeeTourExpenseModel objEmployee = new EmployeeTourExpenseModel()
            {
                TripId = (int)reader["TripId"],
                PartyId = (int)reader["PartyId"],
                SiteId = (int)reader["SiteId"],
                WorkOrderId = (int)reader["WorkOrderId"],
                UserId = (int)reader["UserId"],
                LocationOfStay = reader["LocationOfStay"].ToString(),
                DepartureDate = Convert.IsDBNull(reader["DepartureDate"]) ? null : (DateTime?)reader["DepartureDate"],
                ArrivalDate = Convert.IsDBNull(reader["ArrivalDate"]) ? null : (DateTime?)reader["ArrivalDate"],
                ImprestAmount = Convert.IsDBNull(reader["ImprestAmount"]) ? null : (decimal?)reader["ImprestAmount"],
                TotalExpense = Convert.IsDBNull(reader["TotalExpense"]) ? null : (decimal?)reader["TotalExpense"],
                ApprovedBy = Convert.IsDBNull(reader["ApprovedBy"]) ? null : (int?)reader["ApprovedBy"],
                ApprovedDate = Convert.IsDBNull(reader["ApprovedDate"]) ? null : (DateTime?)reader["ApprovedDate"],
                ApprovedExpense = Convert.IsDBNull(reader["ApprovedExpense"]) ? null : (decimal?)reader["ApprovedExpense"],
                ApproverRemarks = reader["ApproverRemarks"].ToString()
    };
            return objEmployee;
        }
        /// <summary>
        /// Sends every model field except TripId and reads the procedure's first returned value as
        /// the new id.
        /// </summary>
        public async Task<ResultMessage> InsertEmployeeTourExpense(EmployeeTourExpenseModel objEmployeeTourExpense)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspEmployeeTourExpenseInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@PartyId", objEmployeeTourExpense.PartyId));
                    cmd.Parameters.Add(new SqlParameter("@SiteId", objEmployeeTourExpense.SiteId));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", objEmployeeTourExpense.WorkOrderId));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objEmployeeTourExpense.UserId));
                    cmd.Parameters.Add(new SqlParameter("@LocationOfStay", objEmployeeTourExpense.LocationOfStay));
                    cmd.Parameters.Add(new SqlParameter("@DepartureDate", objEmployeeTourExpense.DepartureDate));
                    cmd.Parameters.Add(new SqlParameter("@ArrivalDate", objEmployeeTourExpense.ArrivalDate));
                    cmd.Parameters.Add(new SqlParameter("@ImprestAmount", objEmployeeTourExpense.ImprestAmount));
                    cmd.Parameters.Add(new SqlParameter("@TotalExpense", objEmployeeTourExpense.TotalExpense));
                    cmd.Parameters.Add(new SqlParameter("@ApprovedBy", objEmployeeTourExpense.ApprovedBy));
                    cmd.Parameters.Add(new SqlParameter("@ApprovedDate", objEmployeeTourExpense.ApprovedDate));
                    cmd.Parameters.Add(new SqlParameter("@ApprovedExpense", objEmployeeTourExpense.ApprovedExpense));
                    cmd.Parameters.Add(new SqlParameter("@ApproverRemarks", objEmployeeTourExpense.ApproverRemarks));
                    try
                    {
                        await sql.OpenAsync();
                        // ExecuteScalarAsync yields the first column of the first row, or null if
                        // the procedure returns no rows; null makes id.ToString() throw, which the
                        // catch turns into a DuplicateRecord result.
                        object id = await cmd.ExecuteScalarAsync();
                        // Converting through the string accepts any returned type whose text is an
                        // integer: a returned 42 becomes the string 42 and then the int 42, while
                        // non-integer text makes Convert.ToInt32 throw FormatException, caught
                        // below.
                        int returnId = Convert.ToInt32(id.ToString());
                        // Zero or a negative id is reported as NoRecordFound rather than Success.
                        if (returnId > 0)
                        {
                            return new ResultMessage() { StatusCode = MessageStatus.Success, MessageBody = returnId };
                        }
                        else
                        {
                            return new ResultMessage() { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception ex)
                    {
                        // Every exception here, whether from the connection, the procedure or the
                        // id conversion, is reported as DuplicateRecord with the exception
                        // message.
                        return new ResultMessage() { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
                    }
                }
            }
        }
        /// <summary>
        /// Sends TripId plus the same thirteen fields Insert sends, approval fields included.
        /// </summary>
        public async Task<ResultMessage> UpdateEmployeeTourExpense(EmployeeTourExpenseModel objEmployeeTourExpense)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspEmployeeTourExpenseUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@TripId", objEmployeeTourExpense.TripId));
                    cmd.Parameters.Add(new SqlParameter("@PartyId", objEmployeeTourExpense.PartyId));
                    cmd.Parameters.Add(new SqlParameter("@SiteId", objEmployeeTourExpense.SiteId));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", objEmployeeTourExpense.WorkOrderId));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objEmployeeTourExpense.UserId));
                    cmd.Parameters.Add(new SqlParameter("@LocationOfStay", objEmployeeTourExpense.LocationOfStay));
                    cmd.Parameters.Add(new SqlParameter("@DepartureDate", objEmployeeTourExpense.DepartureDate));
                    cmd.Parameters.Add(new SqlParameter("@ArrivalDate", objEmployeeTourExpense.ArrivalDate));
                    cmd.Parameters.Add(new SqlParameter("@ImprestAmount", objEmployeeTourExpense.ImprestAmount));
                    cmd.Parameters.Add(new SqlParameter("@TotalExpense", objEmployeeTourExpense.TotalExpense));
                    cmd.Parameters.Add(new SqlParameter("@ApprovedBy", objEmployeeTourExpense.ApprovedBy));
                    cmd.Parameters.Add(new SqlParameter("@ApprovedDate", objEmployeeTourExpense.ApprovedDate));
                    cmd.Parameters.Add(new SqlParameter("@ApprovedExpense", objEmployeeTourExpense.ApprovedExpense));
                    cmd.Parameters.Add(new SqlParameter("@ApproverRemarks", objEmployeeTourExpense.ApproverRemarks));
                    try
                    {
                        await sql.OpenAsync();
                        // ExecuteNonQueryAsync gives the affected row count, or -1 when the
                        // procedure reports no counts, for example under SET NOCOUNT ON.
                        int returnValue = await cmd.ExecuteNonQueryAsync();
                        // Only a negative count maps to Success: with -1 the caller gets Success
                        // and -1 as the body, while a reported count of 0 or 1 both map to
                        // NoRecordFound.
                        if (returnValue < 0)
                        {
                            return new ResultMessage() { StatusCode = MessageStatus.Success, MessageBody = returnValue };
                        }
                        else
                        {
                            return new ResultMessage() { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception ex)
                    {
                        // As in Insert, any exception becomes DuplicateRecord with its message.
                        return new ResultMessage() { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
                    }
                }
            }
        }
        /// <summary>
        /// Has no try/catch and returns no ResultMessage, so connection or procedure errors reach
        /// the caller as exceptions, and a TripId that matches nothing finishes with no result to
        /// inspect.
        /// </summary>
        public async Task DeleteEmployeeTourExpense(int tripId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspEmployeeTourExpenseDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@TripId", tripId));
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }
        /// <summary>
        /// Sends only the approval fields, keyed by TripId, through a separate procedure, so
        /// approving needs none of the trip's other fields; like Delete, it returns nothing and
        /// lets exceptions propagate.
        /// </summary>
        public async Task UpdateEmployeeApproveTourExpense(EmployeeApproveTourExpenseModel objEmployeeApproveTourExpense)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspEmployeeApproveTourExpenseUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@TripId", objEmployeeApproveTourExpense.TripId));
                    cmd.Parameters.Add(new SqlParameter("@ApprovedBy", objEmployeeApproveTourExpense.ApprovedBy));
                    cmd.Parameters.Add(new SqlParameter("@ApprovedDate", objEmployeeApproveTourExpense.ApprovedDate));
                    cmd.Parameters.Add(new SqlParameter("@ApprovedExpense", objEmployeeApproveTourExpense.ApprovedExpense));
                    cmd.Parameters.Add(new SqlParameter("@ApproverRemarks", objEmployeeApproveTourExpense.ApproverRemarks));
                    // The connection is opened only after all parameters are set, so it is held
                    // just for the procedure call.
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }
    }
}
