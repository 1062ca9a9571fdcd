/*
 * Runs the leave report stored procedure for one work order and employee, passing a report type,
 * month, year and an optional date range. The returned rows are wrapped in a ResultMessage.
 * MapToLeaveReport maps each row. An exception while opening, executing or mapping is caught and
 * returned as a Fail message carrying the exception text.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using Microsoft.Extensions.Configuration;
using System.Data;
using System.Data.SqlClient;
using Microsoft.AspNetCore.Http; 

namespace TordaVan.Api.Data.Services
{
    public class LeaveReportRepository : ILeaveReportRepository
    {
        private readonly string _connectionString;
        public LeaveReportRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");

        }

        /// <summary>
        /// All seven arguments go to the procedure as given; how the report type, month, year and
        /// dates combine is decided by the procedure, not by this method.
        /// </summary>
        public async Task<ResultMessage> LeaveReportList(int workOrderId,string reportType,int reportMonth,int reportYear,DateTime? fromDate,DateTime? toDate,int employeeId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using SqlCommand cmd = new SqlCommand("udspLeaveReportSelect", sql);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@WorkOrderId", workOrderId));
                cmd.Parameters.Add(new SqlParameter("@ReportType", reportType));
                cmd.Parameters.Add(new SqlParameter("@ReportMonth", reportMonth));
                cmd.Parameters.Add(new SqlParameter("@ReportYear", reportYear));
                cmd.Parameters.Add(new SqlParameter("@FromDate", fromDate));
                cmd.Parameters.Add(new SqlParameter("@ToDate", toDate));
                cmd.Parameters.Add(new SqlParameter("@EmployeeId", employeeId));

                // The list exists before the read, so a query with no matching rows still yields
                // Success with an empty list.
                List<LeaveReportDto> response = new List<LeaveReportDto>();
                try
                {
                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            response.Add(MapToLeaveReport(reader));

                        }

                    }
                    if (response != null)
                    {
                        return new ResultMessage()
                        {
                            StatusCode = MessageStatus.Success,
                            MessageBody = response
                        };
                    }
                    {
                        return new ResultMessage()
                        {
                            StatusCode = MessageStatus.NoRecordFound,
                            MessageBody = MessageStatus.NoRecordFound
                        };
                    }

                }
                catch (Exception ex)
                {
                    // This is reached on connection, execution or cast failures. The caller sees
                    // StatusCode Fail with the exception message as the body, not the exception
                    // itself.
                    return new ResultMessage()
                    {
                        StatusCode = MessageStatus.Fail,
                        MessageBody = ex.Message
                    };
                }

            }
        }
        
		
		/// <summary>
		/// Unlike the leave list mapper, SrlNo here is unboxed as int, so the column must be an
		/// int. The four leave-taken columns are cast straight to decimal and throw on DBNull,
		/// while EsiDays and SuspendDays map DBNull to null. Text columns, including both date
		/// strings, turn DBNull into an empty string, so FromDateString can be "" but never null.
		/// </summary>
		private LeaveReportDto MapToLeaveReport(SqlDataReader reader)
        {
            return new LeaveReportDto()
            {
                SrlNo = (int)reader["SrlNo"],
                EmployeeCode = reader["EmployeeCode"].ToString(),
                EmployeeName = reader["EmployeeName"].ToString(),
                CompanyName = reader["CompanyName"].ToString(),
                SiteName = reader["SiteName"].ToString(),
                PaidLeaveTaken = (decimal)reader["PaidLeaveTaken"],
                SpecialLeaveTaken = (decimal)reader["SpecialLeaveTaken"],
                CasualLeaveTaken = (decimal)reader["CasualLeaveTaken"],
                SickLeaveTaken = (decimal)reader["SickLeaveTaken"],
                EsiDays = reader["EsiDays"] == DBNull.Value
                            ? null
                            : (decimal?)reader["EsiDays"],
                SuspendDays = reader["SuspendDays"] == DBNull.Value
                            ? null
                            : (decimal?)reader["SuspendDays"],
                FromDateString = reader["FromDateString"].ToString(),
                ToDateString = reader["ToDateString"].ToString()
				
            };
        }
    }
}
