/*
 * Runs two SQL Server stored procedures that return bonus report rows and wraps each result in a
 * ResultMessage. Each public method builds its own connection and command from the connection
 * string captured in the constructor. It adds the filter values as named parameters, reads every
 * row into a list through a private mapper, and returns that list as the message body. Any
 * exception raised while opening, executing or mapping is caught and becomes a Fail message
 * carrying the exception text, so callers get a status value instead of an exception.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class BonusRepository : IBonusReportRepository
    {
        /// <summary>
        /// Read once in the constructor and shared by both report methods; each call opens and
        /// disposes its own connection with it.
        /// </summary>
        private readonly string _connectionString;
        public BonusRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// Returns a ResultMessage whose body is a List of BonusReportDto on success or the
        /// exception message on failure; the six arguments are forwarded unchanged as procedure
        /// parameters.
        /// </summary>
        public async Task<ResultMessage> BonusReportList(int companyId, int workOrderId, string reportType, DateTime? fromDate, DateTime? toDate, int employeeId)
        {
            // The using blocks dispose the reader, command and connection on every return path,
            // including the catch branch.
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
            
                using (SqlCommand cmd = new SqlCommand("udspBonusReportSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", workOrderId));
                    cmd.Parameters.Add(new SqlParameter("@ReportType", reportType));
                    cmd.Parameters.Add(new SqlParameter("@FromDate", fromDate));
                    cmd.Parameters.Add(new SqlParameter("@ToDate", toDate));
                    cmd.Parameters.Add(new SqlParameter("@EmployeeId", employeeId));

                    List<BonusReportDto> response = new List<BonusReportDto>();
                    // OpenAsync sits inside the try, so a failed connection is also reported as
                    // Fail rather than thrown.
                    try
                    {
                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            // Rows keep the order the procedure returns them in; with zero rows
                            // the list stays empty and is still returned with Success status.
                            while (await reader.ReadAsync())
                            {
                                response.Add(MapToBonusSheet(reader));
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
                        // Only the message text is kept; the exception type and stack trace are
                        // not passed back to the caller.
                        return new ResultMessage() { StatusCode = MessageStatus.Fail, MessageBody = ex.Message};
                    }

                }
            }
        }

        /// <summary>
        /// Reads the current row by column name; the unguarded (int) and (decimal) casts throw on a
        /// NULL or differently typed column, which ends the read loop and surfaces as the Fail
        /// result of BonusReportList.
        /// </summary>
        private BonusReportDto MapToBonusSheet(SqlDataReader reader)
        {
            // TotalAmount, BonusAmount, RoundOff and AmountPayable are tested with IsDBNull first,
            // so a NULL there becomes a null decimal, while BasicAmount, DaAmount and BonusRate
            // must be non-NULL.
            return new BonusReportDto()
            {
                SrlNo = (int)reader["SrlNo"],
                EmployeeCode = reader["EmployeeCode"].ToString(),
                EmployeeName = reader["EmployeeName"].ToString(),
                BonusMonthAndYear = reader["BonusMonthAndYear"].ToString(),
                BasicAmount = (decimal)reader["BasicAmount"],
                DaAmount = (decimal)reader["DaAmount"],
                TotalAmount = Convert.IsDBNull(reader["TotalAmount"]) ? null : (decimal?)reader["TotalAmount"],
                BonusRate = (decimal)reader["BonusRate"],
                BonusAmount = Convert.IsDBNull(reader["BonusAmount"]) ? null : (decimal?)reader["BonusAmount"],
                RoundOff = Convert.IsDBNull(reader["RoundOff"]) ? null : (decimal?)reader["RoundOff"],
                AmountPayable = Convert.IsDBNull(reader["AmountPayable"]) ? null : (decimal?)reader["AmountPayable"],
                CompanyName = reader["CompanyName"].ToString(),
                SiteName = reader["SiteName"].ToString(),
                FromDateString = reader["FromDateString"].ToString(),
                ToDateString = reader["ToDateString"].ToString(),
            };
        }

        /// <summary>
        /// Same flow as BonusReportList against udspBonusDetailReportSelect, but it takes
        /// non-nullable dates and no company or employee filter, and its body is a List of
        /// BonusDetailReportDto.
        /// </summary>
        public async Task<ResultMessage> BonusDetailReportList(int workOrderId, string reportType, DateTime fromDate, DateTime toDate)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {

                using (SqlCommand cmd = new SqlCommand("udspBonusDetailReportSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", workOrderId));
                    cmd.Parameters.Add(new SqlParameter("@ReportType", reportType));
                    cmd.Parameters.Add(new SqlParameter("@FromDate", fromDate));
                    cmd.Parameters.Add(new SqlParameter("@ToDate", toDate));

                    List<BonusDetailReportDto> response = new List<BonusDetailReportDto>();
                    try
                    {
                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                // Each row becomes one detail record, and the list keeps the
                                // procedure's row order.
                                response.Add(MapToBonusDetailSheet(reader));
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
        /// TotalDaysInMonth and AttendedDays are read as decimal, so fractional day counts pass
        /// through unchanged; BonusRate, BasicRate and BonusAmount accept NULL, while the other
        /// cast columns throw on NULL and lead to a Fail result.
        /// </summary>
        private BonusDetailReportDto MapToBonusDetailSheet(SqlDataReader reader)
        {
            return new BonusDetailReportDto()
            {
                SrlNo = (int)reader["SrlNo"],
                EmployeeId = (int)reader["EmployeeId"],
                EmployeeCode = reader["EmployeeCode"].ToString(),
                EmployeeName = reader["EmployeeName"].ToString(),
                BonusMonth = (int)reader["BonusMonth"],
                BonusYear = (int)reader["BonusYear"],
                TotalDaysInMonth = (decimal)reader["TotalDaysInMonth"],
                AttendedDays = (decimal)reader["AttendedDays"],
                BonusRate = Convert.IsDBNull(reader["BonusRate"]) ? null : (decimal?)reader["BonusRate"],
                BasicRate = Convert.IsDBNull(reader["BasicRate"]) ? null : (decimal?)reader["BasicRate"],
                BonusAmount = Convert.IsDBNull(reader["BonusAmount"]) ? null : (decimal?)reader["BonusAmount"],
                CompanyName = reader["CompanyName"].ToString(),
                SiteName = reader["SiteName"].ToString(),
            };
        }
    }
}
