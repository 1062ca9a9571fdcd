/*
 * Runs the attendance report stored procedure for one work order and date range, and returns the
 * rows wrapped in a ResultMessage instead of throwing. A private mapper unboxes each row, column
 * by column, into an EmployeeAttendanceReportDto. Any exception from opening the connection,
 * reading or mapping becomes a Fail result that carries the exception message.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using System.Data.SqlClient;
using System.Data;

namespace TordaVan.Api.Data.Services
{
    public class EmployeeAttendanceReportRepository: IEmployeeAttendanceReportRepository
    {
        /// <summary>
        /// Taken from configuration once. Each report call builds its own SqlConnection from it.
        /// </summary>
        private readonly string _connectionString;
        public EmployeeAttendanceReportRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }
        /// <summary>
        /// Both dates go to the procedure unchanged, time part included. The method always returns
        /// a ResultMessage, so callers tell success from failure by StatusCode, not by catching.
        /// </summary>
        public async Task<ResultMessage> EmployeeAttendanceReportList(int workOrderId, DateTime fromDate, DateTime toDate)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (var cmd = new SqlCommand("udspEmployeeAttendanceReportSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", workOrderId));
                    cmd.Parameters.Add(new SqlParameter("@FromDate", fromDate));
                    cmd.Parameters.Add(new SqlParameter("@ToDate", toDate));

                    var response = new List<EmployeeAttendanceReportDto>();
                    // The try covers opening, reading and mapping, so a bad column value in any
                    // row fails the whole report instead of skipping that row.
                    try
                    {
                        await sql.OpenAsync();
                        using (var reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                response.Add(MapToEmployeeAttendanceReport(reader));
                            }
                        }

                        if (response != null)
                        {
                            // A completed read returns Success with the list, including when no
                            // rows matched, in which case MessageBody is an empty list.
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
                        // Rows read before the exception are dropped. On failure MessageBody holds
                        // a string, while on success it holds a list, so callers must check
                        // StatusCode before casting MessageBody.
                        return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }
        }
        /// <summary>
        /// Each cast unboxes the exact boxed type: int columns must arrive as int, the flag columns
        /// as bit (bool), and the day and hour counts as decimal. A column returned as double, or
        /// any NULL in one of these columns, throws InvalidCastException, which the caller's catch
        /// reports as Fail. String columns turn a NULL into an empty string.
        /// </summary>
        private EmployeeAttendanceReportDto MapToEmployeeAttendanceReport(SqlDataReader reader)
        {
            return new EmployeeAttendanceReportDto
            {
                SrlNo = (int)reader["SrlNo"],
                EmployeeId = (int)reader["EmployeeId"],
                CompanyId = (int)reader["CompanyId"],
                PartyId = (int)reader["PartyId"],
                AttendanceId = (int)reader["AttendanceId"],
                SiteId = (int)reader["SiteId"],
                WorkOrderId = (int)reader["WorkOrderId"],
                SalaryProcessed = (bool)reader["SalaryProcessed"],
                PayType = reader["PayType"].ToString(),
                AttendanceMonth = (int)reader["AttendanceMonth"],
                AttendanceYear = (int)reader["AttendanceYear"],
                AttendedDays = (decimal)reader["AttendedDays"],
                PaidLeaveTaken = (decimal)reader["PaidLeaveTaken"],
                SpecialLeaveTaken = (decimal)reader["SpecialLeaveTaken"],
                CasualLeaveTaken = (decimal)reader["CasualLeaveTaken"],
                SickLeaveTaken = (decimal)reader["SickLeaveTaken"],
                FestivalLeaveAndHolidayTaken = (decimal)reader["FestivalLeaveAndHolidayTaken"],
                WeeklyOffDays = (decimal)reader["WeeklyOffDays"],
                OvertimeHours = (decimal)reader["OvertimeHours"],
                AttendedDaysOnHoliday = (decimal)reader["AttendedDaysOnHoliday"],
                AbsentDays = (decimal)reader["AbsentDays"],
                EmployeeCode = reader["EmployeeCode"].ToString(),
                EmployeeName = reader["EmployeeName"].ToString(),
                SiteName = reader["SiteName"].ToString(),
                WorkOrderNo = reader["WorkOrderNo"].ToString(),
                CompanyName = reader["CompanyName"].ToString(),
                PartyName = reader["PartyName"].ToString(),
                DesignationName = reader["DesignationName"].ToString(),
                Locked = (bool)reader["Locked"],
            };
        }
    }
}
