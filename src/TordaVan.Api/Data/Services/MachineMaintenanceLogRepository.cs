/*
 * Reads and writes machine maintenance log rows through SQL Server stored procedures and reports
 * the outcome, including exceptions caught inside each query, as a ResultMessage with a status and
 * a body. Each public method opens its own connection from the DefaultConnection string and runs
 * one procedure. The connection, command and reader are disposed when the using blocks end. GetAll
 * and GetMachineMaintenanceLogDetails share udspM_MachineMaintenanceLogSelect and map rows with
 * MapToList into MachineMaintenanceLogModel. GetMachineMaintenanceLogList calls a separate
 * procedure and maps into MachineMaintenanceLogDto, where several int columns may be NULL. Insert
 * sends the model's fields as parameters and turns the affected-row count into a status.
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
    /// <summary>
    /// Keeps no state between calls except the connection string; every method builds and disposes
    /// its own connection and command, so calls do not share a connection.
    /// </summary>
    public class MachineMaintenanceLogRepository : IMachineMaintenanceLogRepository
    {
        /// <summary>
        /// Read once in the constructor; GetConnectionString yields null instead of throwing when
        /// DefaultConnection is absent, so that problem only appears when a method tries to open a
        /// connection.
        /// </summary>
        private readonly string _connectionString;
        public MachineMaintenanceLogRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        public async Task<ResultMessage> GetAll()
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspM_MachineMaintenanceLogSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    // The list exists before the query runs, so a query that returns zero rows
                    // still reaches the Success branch with an empty list as the body.
                    List<MachineMaintenanceLogModel> response = new List<MachineMaintenanceLogModel>();

                    try
                    {
                        // Opening sits inside the try, so a connection failure comes back as a
                        // Fail result with the exception message instead of an exception.
                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                // MapToList casts int columns directly; a NULL in any of them
                                // throws InvalidCastException partway through the loop, and the
                                // catch below replaces the partly filled list with a Fail result.
                                response.Add(MapToList(reader));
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
                        // Only the exception's Message text is returned; its type and stack trace
                        // are not carried in the result.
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
        /// Builds one model from the current row by column name; if the procedure omits any named
        /// column the reader indexer throws IndexOutOfRangeException. String columns holding NULL
        /// become empty strings via DBNull.ToString, while every int column must be non-NULL.
        /// Example: a row with BreakdownDetails NULL maps to BreakdownDetails == "", but a row with
        /// WorkOrderId NULL throws.
        /// </summary>
        private MachineMaintenanceLogModel MapToList(SqlDataReader reader)
        {
            return new MachineMaintenanceLogModel()
            {
                MaintenanceLogId = (int)reader["MaintenanceLogId"],
                CompanyId = (int)reader["CompanyId"],
                PartyId = (int)reader["PartyId"],
                PartyName = reader["PartyName"].ToString(),
                SiteId = (int)reader["SiteId"],
                SiteName = reader["SiteName"].ToString(),
                WorkOrderId = (int)reader["WorkOrderId"],
                WorkOrderNo = reader["WorkOrderNo"].ToString(),
                MachineGroupId = (int)reader["MachineGroupId"],
                MachineGroupName = reader["MachineGroupName"].ToString(),
                MachineGroupDesc = reader["MachineGroupDesc"].ToString(),
                MachineTypeId = (int)reader["MachineTypeId"],
                MachineTypeName = reader["MachineTypeName"].ToString(),
                MachineId = (int)reader["MachineId"],
                MachineNo = reader["MachineNo"].ToString(),
                FrequencyOfVisit = reader["FrequencyOfVisit"].ToString(),
                CheckingPoint = reader["CheckingPoint"].ToString(),
                Status = reader["Status"].ToString(),
                UserId = (int)reader["UserId"],
                UserName = reader["UserName"].ToString(),
                CheckingPointId = (int)reader["CheckingPointId"],
                MaintenanceMonth = (int)reader["MaintenanceMonth"],
                MaintenanceYear = (int)reader["MaintenanceYear"],
                BreakdownDetails = reader["BreakdownDetails"].ToString(),

            };
        }

        public async Task<ResultMessage> GetMachineMaintenanceLogDetails(int MaintenanceLogId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspM_MachineMaintenanceLogSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@MaintenanceLogId", MaintenanceLogId));

                    List<MachineMaintenanceLogModel> response = new List<MachineMaintenanceLogModel>();

                    try
                    {
                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                // Rows go through the same mapper as GetAll, so the same NULL and
                                // missing-column rules apply.
                                response.Add(MapToList(reader));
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
                        // As in GetAll, any failure during open, execute or mapping is reported as
                        // Fail with the exception message.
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
        /// Passes the model's key and detail fields to the insert procedure; MaintenanceLogId and
        /// the name fields that MapToList fills (PartyName, SiteName and the rest) are not sent.
        /// </summary>
        public async Task<ResultMessage> InsertMachineMaintenanceLog(MachineMaintenanceLogModel objMachineMaintenanceLog)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))

            {
                using (SqlCommand cmd = new SqlCommand("udspM_MachineMaintenanceLogInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    // SqlParameter infers each SQL type from the .NET value, so int properties
                    // become int parameters and string properties become nvarchar parameters.
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", objMachineMaintenanceLog.CompanyId));
                    cmd.Parameters.Add(new SqlParameter("@PartyId", objMachineMaintenanceLog.PartyId));
                    cmd.Parameters.Add(new SqlParameter("@SiteId", objMachineMaintenanceLog.SiteId));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", objMachineMaintenanceLog.WorkOrderId));
                    cmd.Parameters.Add(new SqlParameter("@MachineGroupId", objMachineMaintenanceLog.MachineGroupId));
                    cmd.Parameters.Add(new SqlParameter("@MachineTypeId", objMachineMaintenanceLog.MachineTypeId));
                    cmd.Parameters.Add(new SqlParameter("@MachineId", objMachineMaintenanceLog.MachineId));
                    cmd.Parameters.Add(new SqlParameter("@MaintenanceMonth", objMachineMaintenanceLog.MaintenanceMonth));
                    cmd.Parameters.Add(new SqlParameter("@MaintenanceYear", objMachineMaintenanceLog.MaintenanceYear));
                    cmd.Parameters.Add(new SqlParameter("@CheckingPointId", objMachineMaintenanceLog.CheckingPointId));
                    // A string property that is null leaves this parameter's Value null. ADO.NET
                    // then does not send the parameter, which is not the same as sending
                    // DBNull.Value, so the procedure's own default or its missing-parameter error
                    // applies.
                    cmd.Parameters.Add(new SqlParameter("@BreakdownDetails", objMachineMaintenanceLog.BreakdownDetails));
                    cmd.Parameters.Add(new SqlParameter("@FrequencyOfVisit", objMachineMaintenanceLog.FrequencyOfVisit));
                    cmd.Parameters.Add(new SqlParameter("@Status", objMachineMaintenanceLog.Status));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objMachineMaintenanceLog.UserId));

                    try
                    {
                        await sql.OpenAsync();
                        // ExecuteNonQueryAsync returns the number of rows affected, or -1 when the
                        // procedure reports no count (for example under SET NOCOUNT ON); the value
                        // is a row count, not a generated key.
                        int id = await cmd.ExecuteNonQueryAsync();
                        // A negative count maps to Success with the count as the body, and zero or
                        // a positive count maps to NoRecordFound. Example: a procedure that
                        // suppresses counts yields -1 and Success, while one that reports a single
                        // inserted row yields 1 and NoRecordFound.
                        if (id < 0)
                        {

                            return new ResultMessage
                            {
                                StatusCode = MessageStatus.Success,
                                MessageBody = id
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
                        // Every exception, including a failed connection, a timeout or a type
                        // error, is reported as DuplicateRecord with the exception message; the
                        // status alone does not tell which of these happened.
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
        /// Lists log rows for one company through a separate procedure and maps them into
        /// MachineMaintenanceLogDto, which also carries CompanyName, MachineName and
        /// CheckingPointFor.
        /// </summary>
        public async Task<ResultMessage> GetMachineMaintenanceLogList(int companyId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspMachineMaintenanceLogListSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));
                    // Created before the query, so a company with no logs gets Success and an
                    // empty list rather than NoRecordFound.
                    List<MachineMaintenanceLogDto> response = new List<MachineMaintenanceLogDto>();

                    try
                    {
                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                // Uses the NULL-tolerant DTO mapper, so rows whose WorkOrderId,
                                // month, year, checking point or user is NULL do not end the loop
                                // with a Fail.
                                response.Add(MapToMachineMaintenanceLogList(reader));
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
                        // Failures in this list query use Fail, matching the other read methods
                        // rather than the insert's DuplicateRecord.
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
        /// Unlike MapToList, this maps DBNull to null for WorkOrderId, MaintenanceMonth,
        /// MaintenanceYear, CheckingPointId and UserId, checking each column before the cast.
        /// MaintenanceLogId, CompanyId, PartyId, SiteId, MachineTypeId, MachineGroupId and
        /// MachineId are still cast directly and throw on NULL. Example: a row with
        /// MaintenanceMonth NULL gives MaintenanceMonth == null here, while MapToList would throw
        /// on the same row.
        /// </summary>
        private MachineMaintenanceLogDto MapToMachineMaintenanceLogList(SqlDataReader reader)
        {
            return new MachineMaintenanceLogDto()
            {
                MaintenanceLogId = (int)reader["MaintenanceLogId"],
                CompanyId = (int)reader["CompanyId"],
                PartyId = (int)reader["PartyId"],
                SiteId = (int)reader["SiteId"],
                WorkOrderId = Convert.IsDBNull(reader["WorkOrderId"]) ? (int?)null : (int)reader["WorkOrderId"],
                MachineTypeId = (int)reader["MachineTypeId"],
                MachineGroupId = (int)reader["MachineGroupId"],
                MachineId = (int)reader["MachineId"],
                MaintenanceMonth = Convert.IsDBNull(reader["MaintenanceMonth"]) ? (int?)null : (int)reader["MaintenanceMonth"],
                MaintenanceYear = Convert.IsDBNull(reader["MaintenanceYear"]) ? (int?)null : (int)reader["MaintenanceYear"],
                FrequencyOfVisit = reader["FrequencyOfVisit"].ToString(),
                CheckingPointId = Convert.IsDBNull(reader["CheckingPointId"]) ? (int?)null : (int)reader["CheckingPointId"],
                Status = reader["Status"].ToString(),
                BreakdownDetails = reader["BreakdownDetails"].ToString(),
                UserId = Convert.IsDBNull(reader["UserId"]) ? (int?)null : (int)reader["UserId"],
                CompanyName = reader["CompanyName"].ToString(),
                PartyName = reader["PartyName"].ToString(),
                SiteName = reader["SiteName"].ToString(),
                WorkOrderNo = reader["WorkOrderNo"].ToString(),
                MachineTypeName = reader["MachineTypeName"].ToString(),
                MachineGroupName = reader["MachineGroupName"].ToString(),
                MachineName = reader["MachineName"].ToString(),
                UserName = reader["UserName"].ToString(),
                CheckingPoint = reader["CheckingPoint"].ToString(),
                CheckingPointFor = reader["CheckingPointFor"].ToString(),
            };
        }
    }
}
