/*
 * Reads and writes monthly employee attendance records through SQL Server stored procedures using
 * plain ADO.NET. Each public method opens its own SqlConnection from the "DefaultConnection"
 * string, runs one procedure, and disposes the command and connection when its using blocks end,
 * so the only state shared between calls is the connection string. GetAll and
 * GetEmployeeAttendanceDetails call the same select procedure, one filtered by company and one by
 * attendance id, and hand each row to a private mapper that reads columns by name. Insert, update
 * and delete pass model fields as named parameters and read no result set.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using MailKit.Search;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Query.SqlExpressions;
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Numerics;
using System.Threading.Tasks;

namespace TordaVan.Api.Data.Services;

public class EmployeeAttendanceRepository : IEmployeeAttendanceRepository
{
    /// <summary>
    /// Set once in the constructor and read by every method; no connection is held open between
    /// calls.
    /// </summary>
    private readonly string _connectionString;

    public EmployeeAttendanceRepository(Microsoft.Extensions.Configuration.IConfiguration configuration)
    {
        // GetConnectionString returns null when the entry is absent, and nothing is checked here,
        // so a missing setting only shows up when a method first uses a connection.
        _connectionString = configuration.GetConnectionString("DefaultConnection");
    }

    /// <summary>
    /// Returns every row the select procedure yields for the company, in the procedure's order; a
    /// company with no rows gives an empty list, not null.
    /// </summary>
    public async Task<List<EmployeeAttendanceDto>> GetAll(int companyId)
    {
        using (var sql = new SqlConnection(_connectionString))
        {
            using (var cmd = new SqlCommand("udspEmployeeAttendanceSelect", sql))
            {
                // Makes the command text a procedure name and sends the parameters by name rather
                // than running the text as a SQL batch.
                cmd.CommandType = CommandType.StoredProcedure;
                // Only @CompanyId is supplied here, while GetEmployeeAttendanceDetails supplies
                // only @AttendanceId to the same procedure, so both calls succeed only if the
                // procedure accepts either one alone.
                cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));
                var response = new List<EmployeeAttendanceDto>();
                // Opened after the command is built and just before execution, so the connection
                // stays open only while the rows are read.
                await sql.OpenAsync();
                using (var reader = await cmd.ExecuteReaderAsync())
                {
                    while (await reader.ReadAsync())
                    {
                        // Each row must be mapped while the reader is positioned on it, because
                        // the reader is forward-only and cannot return to earlier rows.
                        response.Add(MapToList(reader));
                    }
                }
                return response;
            }
        }
    }

    /// <summary>
    /// Copies the reader's current row into a list DTO by column name. Columns read with a direct
    /// cast must not be NULL; for example, a NULL AttendedDays makes the (decimal) unboxing throw
    /// InvalidCastException. Columns checked against DBNull first become null instead. String
    /// columns go through ToString, and because DBNull.ToString returns an empty string, a NULL
    /// name arrives as "". The casts also need exact type matches: a SQL decimal column unboxes to
    /// decimal, but a float column would arrive as double and fail.
    /// </summary>
    private EmployeeAttendanceDto MapToList(SqlDataReader reader)
    {
        var response = new EmployeeAttendanceDto()
        {
            AttendanceId = (int)reader["AttendanceId"],
            PartyId = (int)reader["PartyId"],
            CompanyId = (int)reader["CompanyId"],
            SiteId = (int)reader["SiteId"],
            WorkOrderId = (int)reader["WorkOrderId"],
            EmployeeId = (int)reader["EmployeeId"],
            PayType = reader["PayType"].ToString(),
            AttendanceMonth = (int)reader["AttendanceMonth"],
            AttendanceYear = (int)reader["AttendanceYear"],
            AttendedDays = (decimal)reader["AttendedDays"],
            PaidLeaveTaken = reader["PaidLeaveTaken"] != DBNull.Value ? (decimal?)reader["PaidLeaveTaken"] : null,
            SpecialLeaveTaken = reader["SpecialLeaveTaken"] != DBNull.Value ? (decimal?)reader["SpecialLeaveTaken"] : null,
            CasualLeaveTaken = reader["CasualLeaveTaken"] != DBNull.Value ? (decimal?)reader["CasualLeaveTaken"] : null,
            SickLeaveTaken = reader["SickLeaveTaken"] != DBNull.Value ? (decimal?)reader["SickLeaveTaken"] : null,
            FestivalLeaveAndHolidayTaken = reader["FestivalLeaveAndHolidayTaken"] != DBNull.Value ? (decimal?)reader["FestivalLeaveAndHolidayTaken"] : null,
            WeeklyOffDays = (decimal)reader["WeeklyOffDays"],
            OvertimeHours = reader["OvertimeHours"] != DBNull.Value ? (decimal?)reader["OvertimeHours"] : null,
            AttendedDaysOnHoliday = reader["AttendedDaysOnHoliday"] != DBNull.Value ? (decimal?)reader["AttendedDaysOnHoliday"] : null,
            AbsentDays = reader["AbsentDays"] != DBNull.Value ? (decimal?)reader["AbsentDays"] : null,
            Locked = reader["Locked"] != DBNull.Value ? (bool?)reader["Locked"] : null,
            EmployeeName = reader["EmployeeName"].ToString(),
            SiteName = reader["SiteName"].ToString(),
            WorkOrderNo = reader["WorkOrderNo"].ToString(),
            PartyName = reader["PartyName"].ToString(),
            CompanyName = reader["CompanyName"].ToString(),
            SalaryProcessed = (bool)reader["SalaryProcessed"],
            DesignationName = reader["DesignationName"].ToString()
        };
        return response;
    }

    /// <summary>
    /// Fetches one record by attendance id. When no row matches, the default-constructed model from
    /// below is returned rather than null, and if several rows come back each overwrites the
    /// previous, so the last one wins.
    /// </summary>
    public async Task<EmployeeAttendanceUpdateModel> GetEmployeeAttendanceDetails(int employeeAttendanceId)
    {
        using (var sql = new SqlConnection(_connectionString))
        {
            using (var cmd = new SqlCommand("udspEmployeeAttendanceSelect", sql))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@AttendanceId", employeeAttendanceId));
                // Starts as an empty model, so a missing id returns it with default values such as
                // AttendanceId 0 and null nullable fields.
                var response = new EmployeeAttendanceUpdateModel();
                await sql.OpenAsync();
                using (var reader = await cmd.ExecuteReaderAsync())
                {
                    while (await reader.ReadAsync())
                    {
                        // Overwrites rather than adds, so exactly one model is returned however
                        // many rows the reader yields.
                        response = MapToDetail(reader);
                    }
                }
                return response;
            }
        }
    }

    /// <summary>
    /// Reads a smaller set of columns than MapToList, with EmployeeName as the only name column,
    /// and uses the same rules: a direct cast throws on NULL, a DBNull check turns NULL into null.
    /// </summary>
    private EmployeeAttendanceUpdateModel MapToDetail(SqlDataReader reader)
    {
        var response = new EmployeeAttendanceUpdateModel()
        {
            AttendanceId = (int)reader["AttendanceId"],
            CompanyId = (int)reader["CompanyId"],
            PartyId = (int)reader["PartyId"],
            SiteId = (int)reader["SiteId"],
            WorkOrderId = (int)reader["WorkOrderId"],
            EmployeeId = (int)reader["EmployeeId"],
            PayType = reader["PayType"].ToString(),
            AttendanceMonth = (int)reader["AttendanceMonth"],
            AttendanceYear = (int)reader["AttendanceYear"],
            AttendedDays = (decimal)reader["AttendedDays"],
            PaidLeaveTaken = reader["PaidLeaveTaken"] != DBNull.Value ? (decimal?)reader["PaidLeaveTaken"] : null,
            SpecialLeaveTaken = reader["SpecialLeaveTaken"] != DBNull.Value ? (decimal?)reader["SpecialLeaveTaken"] : null,
            CasualLeaveTaken = reader["CasualLeaveTaken"] != DBNull.Value ? (decimal?)reader["CasualLeaveTaken"] : null,
            SickLeaveTaken = reader["SickLeaveTaken"] != DBNull.Value ? (decimal?)reader["SickLeaveTaken"] : null,
            FestivalLeaveAndHolidayTaken = reader["FestivalLeaveAndHolidayTaken"] != DBNull.Value ? (decimal?)reader["FestivalLeaveAndHolidayTaken"] : null,
            WeeklyOffDays = (decimal)reader["WeeklyOffDays"],
            OvertimeHours = reader["OvertimeHours"] != DBNull.Value ? (decimal?)reader["OvertimeHours"] : null,
            AttendedDaysOnHoliday = reader["AttendedDaysOnHoliday"] != DBNull.Value ? (decimal?)reader["AttendedDaysOnHoliday"] : null,
            EmployeeName = reader["EmployeeName"].ToString()
        };
        return response;
    }

    /// <summary>
    /// Creates a record from every model field except AttendanceId, which is not sent; the
    /// procedure's result is ignored, so the caller does not get the new id back.
    /// </summary>
    public async Task InsertEmployeeAttendance(EmployeeAttendanceModel objEmployeeAttendance)
    {
        using (var sql = new SqlConnection(_connectionString))
        {
            using (var cmd = new SqlCommand("udspEmployeeAttendanceInsert", sql))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@CompanyId", objEmployeeAttendance.CompanyId));
                cmd.Parameters.Add(new SqlParameter("@PartyId", objEmployeeAttendance.PartyId));
                cmd.Parameters.Add(new SqlParameter("@SiteId", objEmployeeAttendance.SiteId));
                cmd.Parameters.Add(new SqlParameter("@WorkOrderId", objEmployeeAttendance.WorkOrderId));
                cmd.Parameters.Add(new SqlParameter("@EmployeeId", objEmployeeAttendance.EmployeeId));
                cmd.Parameters.Add(new SqlParameter("@PayType", objEmployeeAttendance.PayType));
                cmd.Parameters.Add(new SqlParameter("@AttendanceMonth", objEmployeeAttendance.AttendanceMonth));
                cmd.Parameters.Add(new SqlParameter("@AttendanceYear", objEmployeeAttendance.AttendanceYear));
                cmd.Parameters.Add(new SqlParameter("@AttendedDays", objEmployeeAttendance.AttendedDays));
                // The leave, overtime and holiday values are passed as they are. If one of them is
                // null, ADO.NET leaves that parameter out of the call instead of sending SQL NULL,
                // so the procedure's default for it applies, or the call fails if the procedure
                // has none.
                cmd.Parameters.Add(new SqlParameter("@PaidLeaveTaken", objEmployeeAttendance.PaidLeaveTaken));
                cmd.Parameters.Add(new SqlParameter("@SpecialLeaveTaken", objEmployeeAttendance.SpecialLeaveTaken));
                cmd.Parameters.Add(new SqlParameter("@CasualLeaveTaken", objEmployeeAttendance.CasualLeaveTaken));
                cmd.Parameters.Add(new SqlParameter("@SickLeaveTaken", objEmployeeAttendance.SickLeaveTaken));
                cmd.Parameters.Add(new SqlParameter("@FestivalLeaveAndHolidayTaken", objEmployeeAttendance.FestivalLeaveAndHolidayTaken));
                cmd.Parameters.Add(new SqlParameter("@WeeklyOffDays", objEmployeeAttendance.WeeklyOffDays));
                cmd.Parameters.Add(new SqlParameter("@OvertimeHours", objEmployeeAttendance.OvertimeHours));
                cmd.Parameters.Add(new SqlParameter("@AttendedDaysOnHoliday", objEmployeeAttendance.AttendedDaysOnHoliday));
                cmd.Parameters.Add(new SqlParameter("@UserId", objEmployeeAttendance.UserId));

                await sql.OpenAsync();
                // The affected-row count is discarded, so nothing here reports an insert that
                // changed no rows; an error raised inside the procedure surfaces as a SqlException
                // from this await.
                await cmd.ExecuteNonQueryAsync();
            }
        }
    }

    public async Task UpdateEmployeeAttendance(EmployeeAttendanceModel objEmployeeAttendance)
    {
        using (var sql = new SqlConnection(_connectionString))
        {
            using (var cmd = new SqlCommand("udspEmployeeAttendanceUpdate", sql))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                // The only parameter the insert lacks; it names which existing record the
                // procedure should change.
                cmd.Parameters.Add(new SqlParameter("@AttendanceId", objEmployeeAttendance.AttendanceId));
                cmd.Parameters.Add(new SqlParameter("@CompanyId", objEmployeeAttendance.CompanyId));
                cmd.Parameters.Add(new SqlParameter("@PartyId", objEmployeeAttendance.PartyId));
                cmd.Parameters.Add(new SqlParameter("@SiteId", objEmployeeAttendance.SiteId));
                cmd.Parameters.Add(new SqlParameter("@WorkOrderId", objEmployeeAttendance.WorkOrderId));
                cmd.Parameters.Add(new SqlParameter("@EmployeeId", objEmployeeAttendance.EmployeeId));
                cmd.Parameters.Add(new SqlParameter("@PayType", objEmployeeAttendance.PayType));
                cmd.Parameters.Add(new SqlParameter("@AttendanceMonth", objEmployeeAttendance.AttendanceMonth));
                cmd.Parameters.Add(new SqlParameter("@AttendanceYear", objEmployeeAttendance.AttendanceYear));
                cmd.Parameters.Add(new SqlParameter("@AttendedDays", objEmployeeAttendance.AttendedDays));
                cmd.Parameters.Add(new SqlParameter("@PaidLeaveTaken", objEmployeeAttendance.PaidLeaveTaken));
                cmd.Parameters.Add(new SqlParameter("@SpecialLeaveTaken", objEmployeeAttendance.SpecialLeaveTaken));
                cmd.Parameters.Add(new SqlParameter("@CasualLeaveTaken", objEmployeeAttendance.CasualLeaveTaken));
                cmd.Parameters.Add(new SqlParameter("@SickLeaveTaken", objEmployeeAttendance.SickLeaveTaken));
                cmd.Parameters.Add(new SqlParameter("@FestivalLeaveAndHolidayTaken", objEmployeeAttendance.FestivalLeaveAndHolidayTaken));
                cmd.Parameters.Add(new SqlParameter("@WeeklyOffDays", objEmployeeAttendance.WeeklyOffDays));
                cmd.Parameters.Add(new SqlParameter("@OvertimeHours", objEmployeeAttendance.OvertimeHours));
                cmd.Parameters.Add(new SqlParameter("@AttendedDaysOnHoliday", objEmployeeAttendance.AttendedDaysOnHoliday));
                cmd.Parameters.Add(new SqlParameter("@UserId", objEmployeeAttendance.UserId));

                await sql.OpenAsync();
                // As with the insert, the row count is dropped, so an id that matches nothing
                // completes without error unless the procedure itself raises one.
                await cmd.ExecuteNonQueryAsync();
            }
        }
    }

    /// <summary>
    /// Removes one record by id; a missing id is not detected here, for the same reason as in the
    /// update.
    /// </summary>
    public async Task DeleteEmployeeAttendance(int attendanceId)
    {
        using (var sql = new SqlConnection(_connectionString))
        {
            using (var cmd = new SqlCommand("udspEmployeeAttendanceDelete",sql))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                // The id is the only input, so whatever else the procedure removes or checks along
                // with that row is decided entirely inside the procedure.
                cmd.Parameters.Add(new SqlParameter("@AttendanceId", attendanceId));
                await sql.OpenAsync();
                await cmd.ExecuteNonQueryAsync();
            }
        }
    }
}
