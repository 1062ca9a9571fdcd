/*
 * Fetches salary sheet rows from the udspSalarySheetList stored procedure and wraps them in a
 * ResultMessage. SalarySheetList forwards all of its filter arguments as procedure parameters. It
 * reads each returned row through MapToSalarySheet into a SalarySheetDto and returns the list with
 * a Success status. An exception raised while opening the connection, running the procedure or
 * mapping a row is caught and returned as a Fail status carrying the exception message. Callers
 * therefore check StatusCode instead of catching. Each call uses its own connection built from the
 * DefaultConnection string.
 */
using System.Data;
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services;

public class SalarySheetRepository : ISalarySheetRepository
{
    private readonly string _connectionString;

    /// <summary>
    /// The connection string is read once here and reused to create a new connection per call.
    /// </summary>
    public SalarySheetRepository(IConfiguration configuration)
    {
        _connectionString =
            configuration.GetConnectionString("DefaultConnection");
    }

    /// <summary>
    /// Every argument goes to the procedure unchanged, including employeeIds as a single string,
    /// and this method applies no filtering of its own.
    /// </summary>
    public async Task<ResultMessage> SalarySheetList(string reportType, int companyId, int partyId, int siteId,
        int workOrderId, int natureOfWorkId, int month, int year, string employeeIds)
    {
        using (SqlConnection sql = new SqlConnection(_connectionString))
        {
            using (SqlCommand cmd = new SqlCommand("udspSalarySheetList", sql))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@ReportType", reportType));
                cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));
                cmd.Parameters.Add(new SqlParameter("@PartyId", partyId));
                cmd.Parameters.Add(new SqlParameter("@SiteId", siteId));
                cmd.Parameters.Add(new SqlParameter("@WorkOrderId", workOrderId));
                cmd.Parameters.Add(new SqlParameter("@NatureOfWorkId", natureOfWorkId));
                cmd.Parameters.Add(new SqlParameter("@Month", month));
                cmd.Parameters.Add(new SqlParameter("@Year", year));
                cmd.Parameters.Add(new SqlParameter("@EmployeeIds", employeeIds));

                // The list is created before reading, so rows can be appended without a null
                // check.
                List<SalarySheetDto> response = [];

                try
                {
                    // Opening sits inside the try, so a failed connection is also returned as a
                    // Fail result rather than thrown.
                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            response.Add(MapToSalarySheet(reader));
                        }
                    }

                    // The list was created above, so an empty result set comes back as Success
                    // with an empty list.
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
                    // Only the message text is returned, and the exception type and stack trace
                    // are dropped. The enclosing using blocks still dispose the reader, command
                    // and connection.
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
    /// Reads each column by name, so the procedure's result set must contain every column named
    /// here. A missing name makes the indexer throw IndexOutOfRangeException, and SalarySheetList
    /// turns that into a Fail result.
    /// </summary>
    private SalarySheetDto MapToSalarySheet(SqlDataReader reader)
    {
        SalarySheetDto objSalarySheetDto = new SalarySheetDto();

        // Unboxing needs the exact type, so SrlNo must arrive as a 64-bit integer. An int column
        // would throw InvalidCastException even though the value would fit in a long.
        objSalarySheetDto.SrlNo = (long)reader["SrlNo"];
        // ToString on DBNull gives an empty string, so NULL address, name and label columns become
        // "" rather than null.
        objSalarySheetDto.CompanyAddress1 = reader["CompanyAddress1"].ToString();
        objSalarySheetDto.CompanyAddress2 = reader["CompanyAddress2"].ToString();
        objSalarySheetDto.CompanyPostOffice = reader["CompanyPostOffice"].ToString();
        objSalarySheetDto.CompanyPoliceStation = reader["CompanyPoliceStation"].ToString();
        objSalarySheetDto.CompanyPincode = reader["CompanyPincode"].ToString();
        objSalarySheetDto.CompanyCityName = reader["CompanyCityName"].ToString();
        objSalarySheetDto.SiteAddress1 = reader["SiteAddress1"].ToString();
        objSalarySheetDto.SiteAddress2 = reader["SiteAddress2"].ToString();
        objSalarySheetDto.SitePostOffice = reader["SitePostOffice"].ToString();
        objSalarySheetDto.SitePoliceStation = reader["SitePoliceStation"].ToString();
        objSalarySheetDto.SitePincode = reader["SitePincode"].ToString();
        objSalarySheetDto.SiteCityName = reader["SiteCityName"].ToString();
        objSalarySheetDto.NatureOfWork = reader["NatureOfWork"].ToString();
        objSalarySheetDto.WorkOrderNo = reader["WorkOrderNo"].ToString();
        objSalarySheetDto.SiteName = reader["SiteName"].ToString();
        objSalarySheetDto.CompanyName = reader["CompanyName"].ToString();
        objSalarySheetDto.EmployeeName = reader["EmployeeName"].ToString();
        objSalarySheetDto.DesignationName = reader["DesignationName"].ToString();
        objSalarySheetDto.DepartmentName = reader["DepartmentName"].ToString();
        // Every decimal cast throws InvalidCastException if the column is NULL. It also throws if
        // the column arrives as any type other than decimal, such as float or int.
        objSalarySheetDto.AttendedDays = (decimal)reader["AttendedDays"];
        objSalarySheetDto.AbsentDays = (decimal)reader["AbsentDays"];
        objSalarySheetDto.CasualLeaveTaken = (decimal)reader["CasualLeaveTaken"];
        objSalarySheetDto.FestivalLeaveAndHolidayTaken = (decimal)reader["FestivalLeaveAndHolidayTaken"];
        objSalarySheetDto.PaidLeaveTaken = (decimal)reader["PaidLeaveTaken"];
        objSalarySheetDto.SickLeaveTaken = (decimal)reader["SickLeaveTaken"];
        objSalarySheetDto.WeeklyOffDays = (decimal)reader["WeeklyOffDays"];
        objSalarySheetDto.TotalNoOfDaysInMonth = (decimal)reader["TotalNoOfDaysInMonth"];
        objSalarySheetDto.OvertimeHours = (decimal)reader["OvertimeHours"];
        // This is the only nullable numeric field. DBNull is checked first and mapped to null, so
        // a NULL here does not fail the row.
        objSalarySheetDto.AttendedDaysOnHoliday = Convert.IsDBNull(reader["AttendedDaysOnHoliday"])
            ? null
            : (decimal?)reader["AttendedDaysOnHoliday"];
        // Earning components and the two earning totals are copied as the procedure returned them.
        // No totals are recalculated or cross-checked in this method.
        objSalarySheetDto.BasicAmount = (decimal)reader["BasicAmount"];
        objSalarySheetDto.BonusAmount = (decimal)reader["BonusAmount"];
        objSalarySheetDto.ConveyanceAmount = (decimal)reader["ConveyanceAmount"];
        objSalarySheetDto.DaAmount = (decimal)reader["DaAmount"];
        objSalarySheetDto.EducationAllowanceAmount = (decimal)reader["EducationAllowanceAmount"];
        objSalarySheetDto.GroomingAllowanceAmount = (decimal)reader["GroomingAllowanceAmount"];
        objSalarySheetDto.HraAmount = (decimal)reader["HraAmount"];
        objSalarySheetDto.LeaveAmount = (decimal)reader["LeaveAmount"];
        objSalarySheetDto.OtherAllowance1 = (decimal)reader["OtherAllowance1"];
        objSalarySheetDto.OtherAllowance2 = (decimal)reader["OtherAllowance2"];
        objSalarySheetDto.OtherAllowance3 = (decimal)reader["OtherAllowance3"];
        objSalarySheetDto.OverTimeAmount = (decimal)reader["OverTimeAmount"];
        objSalarySheetDto.SpecialAllowance = (decimal)reader["SpecialAllowance"];
        objSalarySheetDto.WelfareAllowanceAmount = (decimal)reader["WelfareAllowanceAmount"];
        objSalarySheetDto.TotalEarning = (decimal)reader["TotalEarning"];
        objSalarySheetDto.TotalActualEarning = (decimal)reader["TotalActualEarning"];
        // Deductions, the payable total and RoundOff are likewise taken as-is. TotalDeduction and
        // TotalPaybleAmount are not derived here from the individual amounts.
        objSalarySheetDto.AdvanceAmount = (decimal)reader["AdvanceAmount"];
        objSalarySheetDto.EsiAmount = (decimal)reader["EsiAmount"];
        objSalarySheetDto.FineAmount = (decimal)reader["FineAmount"];
        objSalarySheetDto.IncomeTaxAmount = (decimal)reader["IncomeTaxAmount"];
        objSalarySheetDto.InstallmentAmount = (decimal)reader["InstallmentAmount"];
        objSalarySheetDto.EmployeeLwfAmount = (decimal)reader["EmployeeLwfAmount"];
        objSalarySheetDto.EmployerLwfAmount = (decimal)reader["EmployerLwfAmount"];
        objSalarySheetDto.LoanAmount = (decimal)reader["LoanAmount"];
        objSalarySheetDto.OtherDeduction1 = (decimal)reader["OtherDeduction1"];
        objSalarySheetDto.OtherDeduction2 = (decimal)reader["OtherDeduction2"];
        objSalarySheetDto.OtherDeduction3 = (decimal)reader["OtherDeduction3"];
        objSalarySheetDto.ProfessionalTaxAmount = (decimal)reader["ProfessionalTaxAmount"];
        objSalarySheetDto.ProvidentFundAmount = (decimal)reader["ProvidentFundAmount"];
        objSalarySheetDto.TotalDeduction = (decimal)reader["TotalDeduction"];
        objSalarySheetDto.TotalPaybleAmount = (decimal)reader["TotalPaybleAmount"];
        objSalarySheetDto.RoundOff = (decimal)reader["RoundOff"];
        // The rate columns are copied alongside the amounts and are not used in any calculation in
        // this method.
        objSalarySheetDto.BasicPay = (decimal)reader["BasicPay"];
        objSalarySheetDto.SpecialAllowanceRate = (decimal)reader["SpecialAllowanceRate"];
        objSalarySheetDto.GroomingAllowanceRate = (decimal)reader["GroomingAllowanceRate"];
        objSalarySheetDto.ConveyanceAllowanceRate = (decimal)reader["ConveyanceAllowanceRate"];
        objSalarySheetDto.EducationAllowanceRate = (decimal)reader["EducationAllowanceRate"];
        objSalarySheetDto.WelfareAllowanceRate = (decimal)reader["WelfareAllowanceRate"];
        objSalarySheetDto.OtherAllowanceRate = (decimal)reader["OtherAllowanceRate"];
        objSalarySheetDto.LeaveRate = (decimal)reader["LeaveRate"];
        objSalarySheetDto.BonusRate = (decimal)reader["BonusRate"];
        objSalarySheetDto.HraRate = (decimal)reader["HraRate"];
        objSalarySheetDto.DaRate = (decimal)reader["DaRate"];
        objSalarySheetDto.OtherAllowance = (decimal)reader["OtherAllowance"];
        objSalarySheetDto.SpecialLeaveTaken = (decimal)reader["SpecialLeaveTaken"];
        // Month and year must come back as int columns, because a smallint or tinyint would fail
        // the unboxing cast.
        objSalarySheetDto.AttendanceMonth = (int)reader["AttendanceMonth"];
        objSalarySheetDto.AttendanceYear =  (int)reader["AttendanceYear"];
        return objSalarySheetDto;
    }
}
