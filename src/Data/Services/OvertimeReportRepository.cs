/*
 * Runs the overtime report stored procedure with the caller's filters and wraps the outcome in a
 * ResultMessage rather than letting errors propagate. The public method binds all seven filters
 * and reads each row through MapToOvertime into a list of OvertimeReportDto. It returns that list
 * as the message body with a Success status. Any exception raised while opening the connection,
 * executing the procedure or mapping a row is caught and returned as a Fail status carrying the
 * exception text.
 */
using System.Data;
using System.Data.SqlClient;
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Services;

public class OvertimeReportRepository : IOvertimeReportRepository
{
    private readonly string _connectionString;

    public OvertimeReportRepository(IConfiguration configuration)
    {
        _connectionString = configuration.GetConnectionString("DefaultConnection")!;
    }

    /// <summary>
    /// All seven filters are sent on every call, and fromDate and toDate may be null. This method
    /// does nothing to combine reportType, month, year and the date range; that is left to the
    /// procedure.
    /// </summary>
    public async Task<ResultMessage> OvertimeReportList(
        int workOrderId,
        string reportType,
        int reportMonth,
        int reportYear,
        DateTime? fromDate,
        DateTime? toDate,
        int employeeId)
    {
        using SqlConnection sql = new(_connectionString);
        using SqlCommand cmd = new("udspOvertimeReportSelect", sql)
        {
            CommandType = CommandType.StoredProcedure
        };

        cmd.Parameters.Add(new SqlParameter("@WorkOrderId", workOrderId));
        cmd.Parameters.Add(new SqlParameter("@ReportType", reportType));
        cmd.Parameters.Add(new SqlParameter("@ReportMonth", reportMonth));
        cmd.Parameters.Add(new SqlParameter("@ReportYear", reportYear));
        cmd.Parameters.Add(new SqlParameter("@FromDate", fromDate));
        cmd.Parameters.Add(new SqlParameter("@ToDate", toDate));
        cmd.Parameters.Add(new SqlParameter("@EmployeeId", employeeId));

        var response = new List<OvertimeReportDto>();

        // Only opening, executing, reading and mapping run inside the try; the parameters are
        // built before it. A failure mid-read discards the rows gathered so far and returns Fail
        // with ex.Message.
        try
        {
            await sql.OpenAsync();

            using SqlDataReader reader = await cmd.ExecuteReaderAsync();
            while (await reader.ReadAsync())
            {
                response.Add(MapToOvertime(reader));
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
                MessageBody = MessageStatus.NoRecordFound
            };
        }
        catch (Exception ex)
        {
            return new ResultMessage
            {
                StatusCode = MessageStatus.Fail,
                MessageBody = ex.Message
            };
        }
    }

    /// <summary>
    /// SrlNo must be a non-null int or the cast throws, and the caller's catch turns that into
    /// Fail. The hours and the three amount columns map DBNull to null, so missing figures stay
    /// null rather than becoming zero. The from and to dates arrive as text and are copied as
    /// strings.
    /// </summary>
    private OvertimeReportDto MapToOvertime(SqlDataReader reader)
    {
        return new OvertimeReportDto
        {
            SrlNo = (int)reader["SrlNo"],
            EmployeeCode = reader["EmployeeCode"].ToString(),
            EmployeeName = reader["EmployeeName"].ToString(),
            OvertimeHours = reader["OvertimeHours"] is DBNull ? null : (decimal?)reader["OvertimeHours"],
            OverTimeAmount = reader["OverTimeAmount"] is DBNull ? null : (decimal?)reader["OverTimeAmount"],
            EsiAmount = reader["EsiAmount"] is DBNull ? null : (decimal?)reader["EsiAmount"],
            NetOtAmount = reader["NetOtAmount"] is DBNull ? null : (decimal?)reader["NetOtAmount"],
            CompanyName = reader["CompanyName"].ToString(),
            SiteName = reader["SiteName"].ToString(),
            FromDateString = reader["FromDateString"].ToString(),
            ToDateString = reader["ToDateString"].ToString()
        };
    }
}
