/*
 * Runs the muster roll report stored procedure for one work order and date range and turns each
 * returned row into a MusterRollReportDto. MusterRollReportList builds the command, reads the rows
 * and calls MapToMusterRollReport once per row. It wraps the list, or any exception message, in a
 * ResultMessage so callers get a status instead of an exception. Only the connection string is
 * kept between calls, and each call opens and disposes its own connection.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace TordaVan.Api.Data.Services
{
    public class MusterRollReportRepository : IMusterRollReportRepository
    {
        /// <summary>
        /// Read once in the constructor from the "DefaultConnection" entry; every call builds a new
        /// SqlConnection from it.
        /// </summary>
        private readonly string _connectionString;
        public MusterRollReportRepository(Microsoft.Extensions.Configuration.IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }
        public async Task<ResultMessage> MusterRollReportList(int workOrderId, DateTime fromDate, DateTime toDate)
        {
            using SqlConnection sql = new SqlConnection(_connectionString);
            using SqlCommand cmd = new SqlCommand("udspMusterRollReportSelect", sql);
            // The three arguments go to the procedure unchanged, so how the date range is applied
            // is decided by the procedure.
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("@WorkOrderId", workOrderId));
            cmd.Parameters.Add(new SqlParameter("@FromDate", fromDate));
            cmd.Parameters.Add(new SqlParameter("@ToDate", toDate));

            List<MusterRollReportDto> response = new List<MusterRollReportDto>();
            try
            {
                // Opening happens inside the try, so connection failures also come back as a Fail
                // result.
                await sql.OpenAsync();
                using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                {
                    // Rows are added in the order the procedure returns them; with no rows the
                    // empty list still goes to the Success branch below.
                    while (await reader.ReadAsync())
                    {
                        response.Add(MapToMusterRollReport(reader));
                    }
                }
                if (response != null)
                    return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response };
                else
                    return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
            }
            catch (Exception ex)
            {
                // Catches every exception from opening, reading or mapping and returns only its
                // message text.
                return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
            }
        }

        /// <summary>
        /// Column names must match the procedure's result set; a missing column makes the reader
        /// indexer throw IndexOutOfRangeException, which surfaces as a Fail result.
        /// </summary>
        private MusterRollReportDto MapToMusterRollReport(SqlDataReader reader)
        {
            MusterRollReportDto response = new MusterRollReportDto();
            // These columns are cast directly, so a NULL value here throws InvalidCastException
            // instead of being mapped.
            response.MusterRollId = (int)reader["MusterRollId"];
            response.CompanyId = (int)reader["CompanyId"];
            response.PartyId = (int)reader["PartyId"];
            response.SiteId = (int)reader["SiteId"];
            response.WorkOrderId = (int)reader["WorkOrderId"];
            response.EmployeeId = (int)reader["EmployeeId"];
            // ToString on a NULL column yields an empty string rather than null.
            response.AttendanceStatus = reader["AttendanceStatus"].ToString();
            // Nullable columns are checked for DBNull first and mapped to null; otherwise the
            // value is unboxed to the matching nullable type.
            response.OvertimeHours = !Convert.IsDBNull(reader["OvertimeHours"]) ? (decimal?)reader["OvertimeHours"] : null;
            response.AttendanceDate = (DateTime)reader["AttendanceDate"];
            response.UserId = !Convert.IsDBNull(reader["UserId"]) ? (int?)reader["UserId"] : null;
            response.Approved = !Convert.IsDBNull(reader["Approved"]) ? (bool?)reader["Approved"] : null;
            response.ApprovedBy = !Convert.IsDBNull(reader["ApprovedBy"]) ? (int?)reader["ApprovedBy"] : null;
            response.ApprovedDate = !Convert.IsDBNull(reader["ApprovedDate"]) ? (DateTime?)reader["ApprovedDate"] : null;
            response.CompanyName = reader["CompanyName"].ToString();
            response.PartyName = reader["PartyName"].ToString();
            response.SiteName = reader["SiteName"].ToString();
            response.WorkOrderNo = reader["WorkOrderNo"].ToString();
            response.EmployeeName = reader["EmployeeName"].ToString();
            response.Verified = !Convert.IsDBNull(reader["Verified"]) ? (bool?)reader["Verified"] : null;
            response.VerifiedBy = !Convert.IsDBNull(reader["VerifiedBy"]) ? (int?)reader["VerifiedBy"] : null;
            response.NoOfDaysOnHoliday = !Convert.IsDBNull(reader["NoOfDaysOnHoliday"]) ? (decimal?)reader["NoOfDaysOnHoliday"] : null;
            response.Remarks = reader["Remarks"].ToString();

            // These date strings come already formatted from the procedure and are not derived
            // from the DateTime fields above.
            response.AttendanceDateString = reader["AttendanceDateString"].ToString();
            response.ApprovedDateString = reader["ApprovedDateString"].ToString();
            response.VerifiedDateString = reader["VerifiedDateString"].ToString();
            return response;
        }
    }
}
