/*
 * Reads and writes machine log sheet rows in SQL Server through three stored procedures. Each call
 * opens a new connection from the connection string captured at construction. Each public method
 * wraps its outcome in a ResultMessage: mapped rows or the procedure's return count on success,
 * and the exception text on failure, so errors inside the try blocks reach callers through
 * StatusCode rather than as thrown exceptions. Both read methods execute a reader and pass every
 * row through a private mapper. GetAll builds MachineLogSheetModel objects, while the
 * company-filtered list builds MachineLogSheetDto objects with extra display columns.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;

using Microsoft.Extensions.Configuration;

namespace TordaVan.Api.Data.Services
{
    public class MachineLogSheetRepository : IMachineLogSheetRepository
    {
        /// <summary>
        /// Read once from the "DefaultConnection" entry; each method builds its own SqlConnection
        /// from it, so no connection is shared between calls.
        /// </summary>
        private readonly string _connectionString;
        public MachineLogSheetRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// Runs udspMachineLogSheetSelect with no parameters and returns every row it yields as
        /// MachineLogSheetModel objects.
        /// </summary>
        public async Task<ResultMessage> GetAll()
        {
            using SqlConnection sql = new SqlConnection(_connectionString);
            using SqlCommand cmd = new SqlCommand("udspMachineLogSheetSelect", sql);
            cmd.CommandType = CommandType.StoredProcedure;
            List<MachineLogSheetModel> response = new List<MachineLogSheetModel>();
            try
            {
                await sql.OpenAsync();
                // The using without braces covers only the following while loop, so the reader is
                // closed once all rows are read and before the result is built.
                using (var reader = await cmd.ExecuteReaderAsync())

                    while (await reader.ReadAsync())
                    {

                        response.Add(MapToList(reader));
                    }

                // The list is created before the query runs, so a query that returns no rows still
                // comes back as Success with an empty list.
                if (response != null)
                {
                    return new ResultMessage()
                    {
                        StatusCode = Data.Helpers.MessageStatus.Success,
                        MessageBody = response
                    };
                }
                else
                {
                    return new ResultMessage()
                    {
                        StatusCode = Data.Helpers.MessageStatus.NoRecordFound,
                        MessageBody = Data.Helpers.MessageStatus.NoRecordFound
                    };
                }
            }
            catch (Exception ex)
            {
                // Any exception lands here with Fail and its message, including a cast failure
                // inside MapToList; rows mapped before the failure are dropped.
                return new ResultMessage()
                {
                    StatusCode = Data.Helpers.MessageStatus.Fail,
                    MessageBody = ex.Message
                };
            }
        }
        /// <summary>
        /// Reads columns by name. The casts are unboxing conversions, so each column must hold
        /// exactly that CLR type: a bigint LogId, for example, arrives as long and the (int) cast
        /// throws InvalidCastException, as does a NULL in any unguarded int or DateTime column.
        /// </summary>
        private MachineLogSheetModel MapToList(SqlDataReader reader)
        {
            MachineLogSheetModel response = new MachineLogSheetModel();
            response.LogId = (int)reader["LogId"];
            response.CompanyId = (int)reader["CompanyId"];
            response.PartyId = (int)reader["PartyId"];
            // DBNull.ToString returns an empty string, so NULL text columns become "" rather than
            // null here and in every ToString read below.
            response.PartyName = reader["PartyName"].ToString();
            response.SiteId = (int)reader["SiteId"];
            response.SiteName = reader["SiteName"].ToString();
            // Only these four columns are checked for NULL; when NULL, the property is left
            // unassigned and keeps whatever default the model gives it.
            if (reader["WorkOrderId"] != DBNull.Value) response.WorkOrderId = (int)reader["WorkOrderId"];
            response.WorkOrderNo = reader["WorkOrderNo"].ToString();

            response.MachineGroupId = (int)reader["MachineGroupId"];
            response.MachineGroupName = reader["MachineGroupName"].ToString();
            response.MachineGroupDesc = reader["MachineGroupDesc"].ToString();
            response.MachineTypeId = (int)reader["MachineTypeId"];
            response.MachineTypeName = reader["MachineTypeName"].ToString();
            response.MachineId = (int)reader["MachineId"];
            response.MachineNo = reader["MachineNo"].ToString();
            // The decimal unboxing requires a SQL decimal or numeric column; a float column would
            // arrive as double and fail the cast.
            if (reader["OperatingHours"] != DBNull.Value) response.OperatingHours = (decimal)reader["OperatingHours"];
            response.OperatedBy = reader["OperatedBy"].ToString();
            response.Status = reader["Status"].ToString();
            if (reader["UserId"] != DBNull.Value) response.UserId = (int)reader["UserId"];
            response.UserName = reader["UserName"].ToString();
            response.Remarks = reader["Remarks"].ToString();
            response.HandedOverTo = reader["HandedOverTo"].ToString();
            response.LogDate = (DateTime)reader["LogDate"];
            response.MachineStartTime = (DateTime)reader["MachineStartTime"];
            if (reader["MachineEndTime"] != DBNull.Value) response.MachineEndTime = (DateTime)reader["MachineEndTime"];
            response.AreaName = reader["AreaName"].ToString();

            return response;
        }

        /// <summary>
        /// Sends the model's fields as parameters to udspMachineLogSheetInsert; LogId is not sent.
        /// Each parameter's SQL type is inferred from the CLR type of the value passed in.
        /// </summary>
        public async Task<ResultMessage> InsertMachineLogSheet(MachineLogSheetModel objachineLogSheet)
        {
            using SqlConnection sql = new SqlConnection(_connectionString);
            using SqlCommand cmd = new SqlCommand("udspMachineLogSheetInsert", sql);
            cmd.CommandType = CommandType.StoredProcedure;

            cmd.Parameters.Add(new SqlParameter("@CompanyId", objachineLogSheet.CompanyId));
            cmd.Parameters.Add(new SqlParameter("@PartyId", objachineLogSheet.PartyId));
            cmd.Parameters.Add(new SqlParameter("@SiteId", objachineLogSheet.SiteId));
            cmd.Parameters.Add(new SqlParameter("@WorkOrderId", objachineLogSheet.WorkOrderId));
            cmd.Parameters.Add(new SqlParameter("@MachineGroupId", objachineLogSheet.MachineGroupId));
            cmd.Parameters.Add(new SqlParameter("@MachineTypeId", objachineLogSheet.MachineTypeId));
            cmd.Parameters.Add(new SqlParameter("@MachineId", objachineLogSheet.MachineId));
            cmd.Parameters.Add(new SqlParameter("@LogDate", objachineLogSheet.LogDate));
            cmd.Parameters.Add(new SqlParameter("@MachineStartTime", objachineLogSheet.MachineStartTime));
            cmd.Parameters.Add(new SqlParameter("@MachineEndTime", objachineLogSheet.MachineEndTime));
            cmd.Parameters.Add(new SqlParameter("@OperatingHours", objachineLogSheet.OperatingHours));
            cmd.Parameters.Add(new SqlParameter("@OperatedBy", objachineLogSheet.OperatedBy));
            cmd.Parameters.Add(new SqlParameter("@Status", objachineLogSheet.Status));
            cmd.Parameters.Add(new SqlParameter("@Remarks", objachineLogSheet.Remarks));
            cmd.Parameters.Add(new SqlParameter("@HandedOverTo", objachineLogSheet.HandedOverTo));
            cmd.Parameters.Add(new SqlParameter("@AreaName", objachineLogSheet.AreaName));
            cmd.Parameters.Add(new SqlParameter("@UserId", objachineLogSheet.UserId));

            try
            {
                await sql.OpenAsync();
                // ExecuteNonQueryAsync returns the number of rows affected, or -1 when the
                // procedure runs with SET NOCOUNT ON or performs no counted statements.
                var response = await cmd.ExecuteNonQueryAsync();
                // Success is chosen only for a negative return. A procedure returning -1 yields
                // Success with -1 as the body, while any count of zero or more goes to the
                // NoRecordFound branch.
                if (response < 0)
                {
                    return new ResultMessage()
                    {
                        StatusCode = Data.Helpers.MessageStatus.Success,
                        MessageBody = response
                    };
                }
                else
                {
                    return new ResultMessage()
                    {
                        StatusCode = Data.Helpers.MessageStatus.NoRecordFound,
                        MessageBody = Data.Helpers.MessageStatus.NoRecordFound
                    };
                }
            }
            catch (Exception ex)
            {
                // Every exception here is reported as DuplicateRecord with its message, whether it
                // comes from a constraint violation, a timeout or a failed connection.
                return new ResultMessage()
                {
                    StatusCode = Data.Helpers.MessageStatus.DuplicateRecord,
                    MessageBody = ex.Message
                };
            }
        }

        public async Task<ResultMessage> GetMachineLogSheetList(int companyId)
        {
            using SqlConnection sql = new SqlConnection(_connectionString);
            using SqlCommand cmd = new SqlCommand("udspMachineLogSheetListSelect", sql);
            cmd.CommandType = CommandType.StoredProcedure;

            cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));

            List<MachineLogSheetDto> response = new List<MachineLogSheetDto>();

            try
            {
                await sql.OpenAsync();
                using (var reader = await cmd.ExecuteReaderAsync())

                    while (await reader.ReadAsync())
                    {
                        response.Add(MapToMachineList(reader));
                    }

                // As in GetAll, the list is never null here, so zero rows produce Success with an
                // empty list.
                if (response != null)
                {
                    return new ResultMessage()
                    {
                        StatusCode = Data.Helpers.MessageStatus.Success,
                        MessageBody = response
                    };
                }
                else
                {
                    return new ResultMessage()
                    {
                        StatusCode = Data.Helpers.MessageStatus.NoRecordFound,
                        MessageBody = Data.Helpers.MessageStatus.NoRecordFound
                    };
                }
            }
            catch (Exception ex)
            {
                return new ResultMessage()
                {
                    StatusCode = Data.Helpers.MessageStatus.Fail,
                    MessageBody = ex.Message
                };
            }
        }
        /// <summary>
        /// The procedure must return every column named below, including CompanyName, MachineName
        /// and the three *String columns. A missing name makes the SqlDataReader indexer throw
        /// IndexOutOfRangeException, which GetMachineLogSheetList turns into Fail.
        /// </summary>
        private MachineLogSheetDto MapToMachineList(SqlDataReader reader)
        {
            MachineLogSheetDto response = new MachineLogSheetDto();

            response.LogId = (int)reader["LogId"];
            response.CompanyId = (int)reader["CompanyId"];
            response.PartyId = (int)reader["PartyId"];
            response.SiteId = (int)reader["SiteId"];
            response.AreaName = reader["AreaName"].ToString();

            // Unlike MapToList, nullable columns are assigned null explicitly, so a NULL
            // WorkOrderId reads back as null instead of a model default; unboxing a boxed int to
            // int? succeeds.
            response.WorkOrderId = reader["WorkOrderId"] != DBNull.Value ? (int?)reader["WorkOrderId"] : null;

            response.MachineTypeId = (int)reader["MachineTypeId"];
            response.MachineGroupId = (int)reader["MachineGroupId"];
            response.MachineId = (int)reader["MachineId"];

            response.LogDate = (DateTime)reader["LogDate"];
            response.MachineStartTime = (DateTime)reader["MachineStartTime"];
            // MachineEndTime, OperatingHours and UserId follow the same pattern: DBNull becomes
            // null, and any other value must match the cast type exactly.
            response.MachineEndTime = reader["MachineEndTime"] != DBNull.Value ? (DateTime?)reader["MachineEndTime"] : null;

            response.OperatingHours = reader["OperatingHours"] != DBNull.Value ? (decimal?)reader["OperatingHours"] : null;

            response.OperatedBy = reader["OperatedBy"].ToString();
            response.Status = reader["Status"].ToString();
            response.Remarks = reader["Remarks"].ToString();
            response.HandedOverTo = reader["HandedOverTo"].ToString();

            response.UserId = reader["UserId"] != DBNull.Value ? (int?)reader["UserId"] : null;

            response.CompanyName = reader["CompanyName"].ToString();
            response.PartyName = reader["PartyName"].ToString();
            response.SiteName = reader["SiteName"].ToString();
            response.WorkOrderNo = reader["WorkOrderNo"].ToString();

            response.MachineGroupName = reader["MachineGroupName"].ToString();
            response.MachineTypeName = reader["MachineTypeName"].ToString();
            response.MachineName = reader["MachineName"].ToString();
            response.UserName = reader["UserName"].ToString();

            // These date strings come already formatted from the procedure; no formatting is done
            // here, so a NULL source column yields an empty string.
            response.LogDateString = reader["LogDateString"].ToString();
            response.MachineStartTimeString = reader["MachineStartTimeString"].ToString();
            response.MachineEndTimeString = reader["MachineEndTimeString"].ToString();

            return response;
        }
    }

}
