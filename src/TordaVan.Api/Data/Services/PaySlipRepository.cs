/*
 * Reads pay-slip rows for one work order, month and year from a SQL Server stored procedure and
 * returns them wrapped in a ResultMessage. PaySlipList opens a fresh connection for each call and
 * passes the four filters as parameters. It hands each returned row to MapToPaySlip, which copies
 * the named columns into a PaySlipDto. The only state shared between calls is the connection
 * string read once at construction. Exceptions raised while opening, reading or mapping become a
 * Fail result carrying the exception message instead of reaching the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using Microsoft.Extensions.Configuration;

namespace TordaVan.Api.Data.Services
{
    /// <summary>
    /// Implements IPaySlipRepository with plain ADO.NET. Each method creates and disposes its own
    /// connection, so the instance holds no open database resources between calls.
    /// </summary>
    public class PaySlipRepository : IPaySlipRepository
    {
        /// <summary>
        /// Holds the DefaultConnection string, fixed for the lifetime of the repository; every
        /// query builds its own SqlConnection from it.
        /// </summary>
        private readonly string _connectionString;

        public PaySlipRepository(IConfiguration configuration)
        {
            // The lookup happens once here, so a configuration change made after construction is
            // not seen by this instance.
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        #region Select
        /// <summary>
        /// Returns Success with the list of mapped rows, or Fail with the exception text when the
        /// query or the mapping throws. Callers must check StatusCode before casting MessageBody,
        /// because it holds either a list or a string. employeeIds reaches the procedure unchanged
        /// as one string, so its format is whatever the procedure expects.
        /// </summary>
        public async Task<ResultMessage> PaySlipList(int workOrderId, int month, int year, string employeeIds)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspPaySlipListSelect", sql))
                {
                    // Without StoredProcedure, the name would run as a text batch and the named
                    // parameters would not be passed as the procedure's arguments.
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", workOrderId));
                    cmd.Parameters.Add(new SqlParameter("@Month", month));
                    cmd.Parameters.Add(new SqlParameter("@Year", year));
                    cmd.Parameters.Add(new SqlParameter("@EmployeeIds", employeeIds));

                    // Rows accumulate here and are returned only after the reader is closed, so
                    // the whole result set is held in memory at once.
                    List<PaySlipDto> response = new List<PaySlipDto>();
                    try
                    {
                        // Opening inside the try means a connection failure comes back as a Fail
                        // result rather than as a thrown exception.
                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                // Each row is mapped as soon as it is read, because a forward-only
                                // reader cannot go back to earlier rows.
                                response.Add(MapToPaySlip(reader));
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
                        return new ResultMessage
                        {
                            StatusCode = MessageStatus.NoRecordFound,
                            MessageBody = MessageStatus.NoRecordFound,
                        };
                    }
                    catch (System.Exception e)
                    {
                        // Only the message text is kept; the exception type and stack trace are
                        // dropped. The using blocks still dispose the command and the connection
                        // on this path.
                        return new ResultMessage
                        {
                            StatusCode = MessageStatus.Fail,
                            MessageBody = e.Message,
                        };
                    }
                }
            }
        }

        /// <summary>
        /// Copies the reader's current row into a PaySlipDto by column name. Numeric columns are
        /// cast straight to int or decimal, so a database null or a column of another SQL type
        /// throws InvalidCastException, which PaySlipList reports as Fail. AttendedDaysOnHoliday is
        /// the only column checked with IsDBNull, and it becomes null in that case. Text columns go
        /// through ToString and do not throw on null. A column name missing from the result set
        /// throws IndexOutOfRangeException.
        /// </summary>
        private PaySlipDto MapToPaySlip(SqlDataReader reader)
        {
            return new PaySlipDto
            {
                 PartyName = reader["PartyName"].ToString(),
                 SiteName = reader["SiteName"].ToString(),
                 CompanyName = reader["CompanyName"].ToString(),
                 EmployeeName = reader["EmployeeName"].ToString(),
                 DesignationId = (int)reader["DesignationId"],
                 DesignationName = reader["DesignationName"].ToString(),
                 DepartmentId = (int)reader["DepartmentId"],
                 DepartmentName = reader["DepartmentName"].ToString(),
                 EpfNumber = reader["EpfNumber"].ToString(),
                 EsiNumber = reader["EsiNumber"].ToString(),
                 AttendedDays = (decimal)reader["AttendedDays"],
                 AbsentDays = (decimal)reader["AbsentDays"],
                 CasualLeaveTaken = (decimal)reader["CasualLeaveTaken"],
                 FestivalLeaveAndHolidayTaken = (decimal)reader["FestivalLeaveAndHolidayTaken"],
                 PaidLeaveTaken = (decimal)reader["PaidLeaveTaken"],
                 SickLeaveTaken = (decimal)reader["SickLeaveTaken"],
                 WeeklyOffDays = (decimal)reader["WeeklyOffDays"],
                 AttendedDaysOnHoliday = Convert.IsDBNull(reader["AttendedDaysOnHoliday"])? null : (decimal)reader["AttendedDaysOnHoliday"],
                 PayType = reader["PayType"].ToString(),
                 BasicAmount = (decimal)reader["BasicAmount"],
                 BonusAmount = (decimal)reader["BonusAmount"],
                 ConveyanceAmount = (decimal)reader["ConveyanceAmount"],
                 DaAmount = (decimal)reader["DaAmount"],
                 EducationAllowanceAmount = (decimal)reader["EducationAllowanceAmount"],
                 GroomingAllowanceAmount = (decimal)reader["GroomingAllowanceAmount"],
                 HraAmount = (decimal)reader["HraAmount"],
                 LeaveAmount = (decimal)reader["LeaveAmount"],
                 OverTimeAmount = (decimal)reader["OverTimeAmount"],
                 SpecialAllowance = (decimal)reader["SpecialAllowance"],
                 WelfareAllowanceAmount = (decimal)reader["WelfareAllowanceAmount"],
                 TotalEarning = (decimal)reader["TotalEarning"],
                 AdvanceAmount = (decimal)reader["AdvanceAmount"],
                 EsiAmount = (decimal)reader["EsiAmount"],
                 FineAmount = (decimal)reader["FineAmount"],
                 IncomeTaxAmount = (decimal)reader["IncomeTaxAmount"],
                 EmployeeLwfAmount = (decimal)reader["EmployeeLwfAmount"],
                 EmployerLwfAmount = (decimal)reader["EmployerLwfAmount"],
                 OtherDeduction1 = (decimal)reader["OtherDeduction1"],
                 OtherDeduction2 = (decimal)reader["OtherDeduction2"],
                 OtherDeduction3 = (decimal)reader["OtherDeduction3"],
                 ProfessionalTaxAmount = (decimal)reader["ProfessionalTaxAmount"],
                 ProvidentFundAmount = (decimal)reader["ProvidentFundAmount"],
                 TotalDeduction = (decimal)reader["TotalDeduction"],
                 TotalPaybleAmount = (decimal)reader["TotalPaybleAmount"],
                 OtherAllowance1 = (decimal) reader["OtherAllowance1"],
                 OtherAllowance2 = (decimal)reader["OtherAllowance2"],
                 OtherAllowance3 = (decimal)reader["OtherAllowance3"],
                 RoundOff = (decimal)reader["RoundOff"],
                 BasicPay = (decimal)reader["BasicPay"],
                 UniversalAccountNumber = reader["UniversalAccountNumber"].ToString(),
                 TotalPaidDays = (decimal) reader["TotalPaidDays"],
                 HraRate = (decimal)reader["HraRate"],
                 ConveyanceAllowanceRate = (decimal)reader["ConveyanceAllowanceRate"],
                 GroomingAllowanceRate = (decimal)reader["GroomingAllowanceRate"],
                 LeaveRate = (decimal)reader["LeaveRate"],
                 OvertimeRate = (decimal)reader["OvertimeRate"],
                 DeductionRoundoff = (decimal)reader["DeductionRoundoff"],
                 BonusRate = (decimal)reader["BonusRate"],
                 OvertimeHours = (decimal)reader["OvertimeHours"],
                 OtherAllowanceRate = (decimal)reader["OtherAllowanceRate"],
                 OtherAllowance = (decimal)reader["OtherAllowance"]
            };
        }

        #endregion
    }
}
