/*
 * Reads and writes muster-roll attendance records in SQL Server through stored procedures, opening
 * a fresh connection for each call from the connection string captured at construction. Query
 * methods run a reader and turn each row into a DTO or model through one of the private mapping
 * helpers. They wrap the outcome in a ResultMessage whose StatusCode is Success, NoRecordFound or
 * Fail, with the exception message as the body on failure. Write methods for insert, update,
 * verification status and holiday attendance only send parameters and let exceptions reach the
 * caller. No state is shared between calls apart from the connection string.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using Microsoft.AspNetCore.Mvc;
using System.Data;
using System.Data.SqlClient;
using System.Reflection.PortableExecutable;

namespace TordaVan.Api.Data.Services
{
    public class MusterRollRepository: IMusterRollRepository
    {
        /// <summary>
        /// The only state the repository holds: set once in the constructor and read by every
        /// method, each of which builds and disposes its own SqlConnection from it.
        /// </summary>
        private readonly string _connectionString;
        public MusterRollRepository(IConfiguration configuration)
        {
            // Reads the DefaultConnection entry of the ConnectionStrings configuration section;
            // any problem with the value surfaces when a method opens a connection, not here.
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }
        public async Task<ResultMessage> GetAll(int companyId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspMusterRollSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));
                    var response = new List<MusterRollDto>();
                    try
                    {
                        // Opening the connection inside the try means connection failures come
                        // back as a Fail message instead of being thrown.
                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                // A DBNull in any column that MapToList casts without a null check
                                // raises InvalidCastException, which the catch below turns into
                                // Fail with that message; rows read before it are discarded.
                                response.Add(MapToList(reader));
                            }
                        }
                        return new ResultMessage()
                        {
                            StatusCode = response != null ? MessageStatus.Success : MessageStatus.NoRecordFound,
                            MessageBody = response != null ? response : MessageStatus.NoRecordFound
                        };

                    }
                    catch (Exception ex)
                    {
                        // Any failure, from connecting through mapping, is reported with
                        // ex.Message as the body; the exception itself and its stack trace are not
                        // kept.
                        return new ResultMessage()
                        {
                            StatusCode = MessageStatus.Fail,
                            MessageBody = ex.Message
                        };
                    }
                }
            }
        }
        /// <summary>
        /// Builds a MusterRollDto from the current row by column name, so the result set must
        /// contain every column listed here; a missing name throws IndexOutOfRangeException. Id and
        /// date columns are cast directly and must be non-null. Nullable columns go through
        /// Convert.IsDBNull to a nullable type, and text columns use ToString, so DBNull becomes an
        /// empty string. GetMusterRollSummaryList also uses it, so its procedure must return these
        /// same columns.
        /// </summary>
        private MusterRollDto MapToList(SqlDataReader reader)
        {
            return new MusterRollDto
            {
                MusterRollId = (int)reader["MusterRollId"],
                CompanyId = (int)reader["CompanyId"],
                PartyId = (int)reader["PartyId"],
                SiteId = (int)reader["SiteId"],
                WorkOrderId = (int)reader["WorkOrderId"],
                EmployeeId = (int)reader["EmployeeId"],
                AttendanceStatus = reader["AttendanceStatus"].ToString(),
                OvertimeHours = Convert.IsDBNull(reader["OvertimeHours"]) ? (decimal?)null : (decimal)reader["OvertimeHours"],
                AttendanceDate = (DateTime)reader["AttendanceDate"],
                UserId = Convert.IsDBNull(reader["UserId"]) ? (int?)null : (int)reader["UserId"],
                Approved = Convert.IsDBNull(reader["Approved"]) ? (bool?)null : (bool)reader["Approved"],
                ApprovedBy = Convert.IsDBNull(reader["ApprovedBy"]) ? (int?)null : (int)reader["ApprovedBy"],
                ApprovedDate = Convert.IsDBNull(reader["ApprovedDate"]) ? (DateTime?)null : (DateTime)reader["ApprovedDate"],
                CompanyName = reader["CompanyName"].ToString(),
                PartyName = reader["PartyName"].ToString(),
                SiteName = reader["SiteName"].ToString(),
                WorkOrderNo = reader["WorkOrderNo"].ToString(),
                EmployeeName = reader["EmployeeName"].ToString(),
                AttendanceDateString = reader["AttendanceDateString"].ToString(),
                ApprovedDateString = reader["ApprovedDateString"].ToString(),
                Verified = Convert.IsDBNull(reader["Verified"]) ? (bool?)null : (bool)reader["Verified"],
                VerifiedBy = Convert.IsDBNull(reader["VerifiedBy"]) ? (int?)null : (int)reader["VerifiedBy"],
                VerifiedDateString = reader["VerifiedDateString"].ToString(),
                NoOfDaysOnHoliday = Convert.IsDBNull(reader["NoOfDaysOnHoliday"]) ? (decimal?)null : (decimal)reader["NoOfDaysOnHoliday"],
                Remarks = reader["Remarks"].ToString()
            };
        }

        public async Task<ResultMessage> GetMusterRollDetails(int musterRollId)
        {

            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspMusterRollSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@MusterRollId", musterRollId));

                    MusterRollModel? response = null;
                    try
                    {
                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                // Each row overwrites the previous one, so if several rows come
                                // back the last one wins. With no rows, response stays null and
                                // the result is NoRecordFound, with that status also used as the
                                // body.
                                response = MapToDetail(reader);
                            }
                        }
                        return new ResultMessage()
                        {
                            StatusCode = response != null ? MessageStatus.Success : MessageStatus.NoRecordFound,
                            MessageBody = response != null ? response : MessageStatus.NoRecordFound
                        };

                    }
                    catch (Exception ex)
                    {
                        return new ResultMessage()
                        {
                            StatusCode = MessageStatus.Fail,
                            MessageBody = ex.Message
                        };
                    }
                }
            }
        }
        /// <summary>
        /// Maps a row into a MusterRollModel carrying per-status day totals. Those decimal columns
        /// and OTHours are cast without a DBNull check, so a null in any of them ends the whole
        /// call as Fail.
        /// </summary>
        private MusterRollModel MapToDetail(SqlDataReader reader)
        {
            return new MusterRollModel
            {

                MusterRollId = (int)reader["MusterRollId"],
                CompanyId = (int)reader["CompanyId"],
                PartyId = (int)reader["PartyId"],
                SiteId = (int)reader["SiteId"],
                WorkOrderId = (int)reader["WorkOrderId"],
                EmployeeId = (int)reader["EmployeeId"],
                AttendanceStatus = reader["AttendanceStatus"].ToString(),
                OvertimeHours = Convert.IsDBNull(reader["OvertimeHours"]) ? (decimal?)null : (decimal)reader["OvertimeHours"],
                AttendanceDate = (DateTime)reader["AttendanceDate"],
                UserId = Convert.IsDBNull(reader["UserId"]) ? (int?)null : (int)reader["UserId"],
                EmployeeName = reader["EmployeeName"].ToString(),
                Present=(decimal)reader["Present"],
                Absent=(decimal)reader["Absent"],
                Leave=(decimal)reader["Leave"],
                Holiday=(decimal)reader["Holiday"],
                WeeklyOff=(decimal)reader["WeeklyOff"],
                AttendedDaysOnHoliday=(decimal)reader["AttendedDaysOnHoliday"],
                OTHours=(decimal)reader["OTHours"]
            };
        }

        /// <summary>
        /// Inserts a muster-roll row via udspMusterRollInsert. Unlike the query methods there is no
        /// try/catch, so connection or SQL errors propagate as exceptions to the caller, and the
        /// Task carries no result such as a new id.
        /// </summary>
        public async Task InsertMusterRoll(MusterRollModel objMusterRoll)
        {

            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspMusterRollInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", objMusterRoll.CompanyId));
                    cmd.Parameters.Add(new SqlParameter("@PartyId", objMusterRoll.PartyId));
                    cmd.Parameters.Add(new SqlParameter("@SiteId", objMusterRoll.SiteId));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", objMusterRoll.WorkOrderId));
                    cmd.Parameters.Add(new SqlParameter("@EmployeeId", objMusterRoll.EmployeeId));
                    cmd.Parameters.Add(new SqlParameter("@AttendanceStatus", objMusterRoll.AttendanceStatus));
                    cmd.Parameters.Add(new SqlParameter("@OvertimeHours", objMusterRoll.OvertimeHours));
                    cmd.Parameters.Add(new SqlParameter("@AttendanceDate", objMusterRoll.AttendanceDate));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objMusterRoll.UserId));

                    // The connection is opened only after all parameters are in place. The using
                    // blocks close it whether the await completes or throws.
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }
        public async Task UpdateMusterRoll(MusterRollModel objMusterRoll)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspMusterRollUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@MusterRollId", objMusterRoll.MusterRollId));
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", objMusterRoll.CompanyId));
                    cmd.Parameters.Add(new SqlParameter("@PartyId", objMusterRoll.PartyId));
                    cmd.Parameters.Add(new SqlParameter("@SiteId", objMusterRoll.SiteId));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", objMusterRoll.WorkOrderId));
                    cmd.Parameters.Add(new SqlParameter("@EmployeeId", objMusterRoll.EmployeeId));
                    cmd.Parameters.Add(new SqlParameter("@AttendanceStatus", objMusterRoll.AttendanceStatus));
                    cmd.Parameters.Add(new SqlParameter("@OvertimeHours", objMusterRoll.OvertimeHours));
                    cmd.Parameters.Add(new SqlParameter("@AttendanceDate", objMusterRoll.AttendanceDate));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objMusterRoll.UserId));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }
        /// <summary>
        /// Runs udspMusterRollDelete and classifies the count returned by ExecuteNonQueryAsync.
        /// Only a negative value counts as Success, and that number itself becomes MessageBody;
        /// zero or any positive count gives NoRecordFound. ADO.NET returns -1 when the executed
        /// statements report no row counts, for example under SET NOCOUNT ON.
        /// </summary>
        public async Task<ResultMessage> DeleteMusterRoll(int musterRollId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspMusterRollDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@MusterRollId", musterRollId));

                    try
                    {
                        await sql.OpenAsync();
                        int result = await cmd.ExecuteNonQueryAsync();
                        // Worked case: a result of -1 gives StatusCode Success and body -1, while
                        // a result of 1 gives NoRecordFound with NoRecordFound as the body.
                        return new ResultMessage()
                        {
                            StatusCode = result < 0 ? MessageStatus.Success : MessageStatus.NoRecordFound,
                            MessageBody = result < 0 ? result : MessageStatus.NoRecordFound
                        };
                    }
                    catch (Exception ex)
                    {

                        return new ResultMessage()
                        {
                            StatusCode = MessageStatus.Fail,
                            MessageBody = ex.Message
                        };
                    }
                }
            }
        }
        /// <summary>
        /// Returns per-employee monthly totals for one work order. summaryMonth and summaryYear
        /// pass straight to udspMusterRollSummaryForVerified with no range check here. Rows map
        /// through MapToVerified, and an empty result is Success with an empty list.
        /// </summary>
        public async Task<ResultMessage> MusterRollSummaryForVerified(int workOrderId, int summaryMonth,int summaryYear)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspMusterRollSummaryForVerified", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", workOrderId));
                    cmd.Parameters.Add(new SqlParameter("@SummaryMonth", summaryMonth));
                    cmd.Parameters.Add(new SqlParameter("@SummaryYear", summaryYear));
                    var response = new List<MusterRollSummaryDto>();
                    try
                    {
                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                response.Add(MapToVerified(reader));
                            }
                        }
                        // The exception path below mirrors GetAll, so a caller sees either this
                        // list or a Fail message, never a partial list.
                        return new ResultMessage()
                        {
                            StatusCode = response != null ? MessageStatus.Success : MessageStatus.NoRecordFound,
                            MessageBody = response != null ? response : MessageStatus.NoRecordFound
                        };

                    }
                    catch (Exception ex)
                    {
                        return new ResultMessage()
                        {
                            StatusCode = MessageStatus.Fail,
                            MessageBody = ex.Message
                        };
                    }
                }
            }
        }
        /// <summary>
        /// Every column, including Verified, is cast without a DBNull check, so the procedure must
        /// return non-null values for all of them or the call ends as Fail.
        /// </summary>
        private MusterRollSummaryDto MapToVerified(SqlDataReader reader)
        {
            return new MusterRollSummaryDto
            {
                EmployeeId = (int)reader["EmployeeId"],
                EmployeeName = reader["EmployeeName"].ToString(),
                AttendedDays = (decimal)reader["AttendedDays"],
                PaidLeaveTaken = (decimal)reader["PaidLeaveTaken"],
                FestivalLeaveAndHolidayTaken = (decimal)reader["FestivalLeaveAndHolidayTaken"],
                WeeklyOffDays = (decimal)reader["WeeklyOffDays"],
                OvertimeHours = (decimal)reader["OvertimeHours"],
                Verified = (bool)reader["Verified"],
                AttendedDaysOnHoliday = (decimal)reader["AttendedDaysOnHoliday"],
                AbsentDays = (decimal)reader["AbsentDays"]
            };
        }

        /// <summary>
        /// Calls udspMusterRollSummarySelect with no parameters and reuses MapToList. That
        /// procedure must therefore return every column MapToList reads, including the name and
        /// date-string columns, or each call ends as Fail.
        /// </summary>
        public async Task<ResultMessage> GetMusterRollSummaryList()
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspMusterRollSummarySelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    var response = new List<MusterRollDto>();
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
                        return new ResultMessage()
                        {
                            StatusCode = response != null ? MessageStatus.Success : MessageStatus.NoRecordFound,
                            MessageBody = response != null ? response : MessageStatus.NoRecordFound
                        };

                    }
                    catch (Exception ex)
                    {
                        return new ResultMessage()
                        {
                            StatusCode = MessageStatus.Fail,
                            MessageBody = ex.Message
                        };
                    }
                }
            }
        }
        /// <summary>
        /// Passes only work order, month and year to udspMusterRollVerifiedStatusUpdate, with no
        /// employee or muster-roll id. These are the same three values MusterRollSummaryForVerified
        /// takes, and errors are thrown to the caller.
        /// </summary>
        public async Task UpdateMusterRollSummaryForVerified(MusterRollSummary objMusterRollSummary)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspMusterRollVerifiedStatusUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", objMusterRollSummary.WorkOrderId));
                    cmd.Parameters.Add(new SqlParameter("@SummaryMonth", objMusterRollSummary.SummaryMonth));
                    cmd.Parameters.Add(new SqlParameter("@SummaryYear", objMusterRollSummary.SummaryYear));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }
        public async Task InsertMusterRollForAttendedDaysOnHoliday(MusterRollModelForAttendedDaysOnHoliday objAttendedDaysOnHoliday)
        {

            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspMusterRollInsertForAttendedDaysOnHoliday", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@MusterRollId", objAttendedDaysOnHoliday.MusterRollId));
                    cmd.Parameters.Add(new SqlParameter("@NoOfDaysOnHoliday", objAttendedDaysOnHoliday.NoOfDaysOnHoliday));
                    cmd.Parameters.Add(new SqlParameter("@Remarks", objAttendedDaysOnHoliday.Remarks));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objAttendedDaysOnHoliday.UserId));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }
    }
}
