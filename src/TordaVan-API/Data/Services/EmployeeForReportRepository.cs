/*
 * Runs the stored procedure udspEmployeeForReportSelect with report filters and returns the rows
 * as EmployeeForReportDto objects inside a ResultMessage. EmployeeForReportList opens a fresh
 * connection for each call, binds seven parameters, and reads the rows one at a time. Each row
 * goes through MapToCompanyPfContribution, which copies every column into a DTO. Any exception
 * raised while opening, executing or mapping is caught and returned as a Fail result carrying the
 * exception message, so callers check StatusCode rather than catching exceptions.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using Microsoft.Extensions.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class EmployeeForReportRepository : IEmployeeForReportRepository
    {
        /// <summary>
        /// Read once in the constructor and shared by every call; each call builds its own
        /// SqlConnection from it.
        /// </summary>
        private readonly string _connectionString;
        /// <summary>
        /// Takes the "DefaultConnection" entry from the configuration's connection strings section.
        /// </summary>
        public EmployeeForReportRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// Every filter is passed to the procedure unchanged, including zeros, so any meaning of 0
        /// or of a particular reportType is decided by the procedure.
        /// </summary>
        public async Task<ResultMessage> EmployeeForReportList(string reportType ,int companyId, int partyId, int siteId, int workOrderId, int month, int year)
        {
            // The using blocks dispose the connection and command on every return path, including
            // the one from the catch block.
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspEmployeeForReportSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // Parameters are bound by name, so their order here does not matter, but each
                    // name must match the procedure's parameter list.
                    cmd.Parameters.Add(new SqlParameter("@ReportType", reportType));
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));
                    cmd.Parameters.Add(new SqlParameter("@PartyId", partyId));
                    cmd.Parameters.Add(new SqlParameter("@SiteId", siteId));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", workOrderId));
                    cmd.Parameters.Add(new SqlParameter("@Month", month));
                    cmd.Parameters.Add(new SqlParameter("@Year", year));

                    // Rows are appended in the order the reader returns them, and this list
                    // becomes the MessageBody on success.
                    var response = new List<EmployeeForReportDto>();
                    try
                    {
                        // Opening happens inside the try, so a connection failure comes back as a
                        // Fail result rather than an exception.
                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                response.Add(MapToCompanyPfContribution(reader));
                            }
                        }

                        if (response != null)
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response };
                        else
                            return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                    }
                    catch (Exception ex)
                    {
                        // Only ex.Message is kept, so callers receive the text but not the
                        // exception type or stack trace.
                        return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }
        }

        /// <summary>
        /// Builds one DTO from the reader's current row and must be called only after ReadAsync has
        /// returned true. Columns are looked up by name, so a column missing from the result set
        /// throws IndexOutOfRangeException, which the caller turns into a Fail result.
        /// </summary>
        private EmployeeForReportDto MapToCompanyPfContribution(SqlDataReader reader)
        {
            var data = new EmployeeForReportDto();

            // A direct cast needs a non-NULL value of exactly this type; a NULL or a differently
            // typed column throws InvalidCastException and fails the whole call.
            data.EmployeeId = (int)reader["EmployeeId"];
            // Text columns go through ToString, so a NULL value, which arrives as DBNull, becomes
            // an empty string rather than null.
            data.EmployeeCode = reader["EmployeeCode"].ToString();
            data.EmployeeStatus = reader["EmployeeStatus"].ToString();
            data.DesignationName = reader["DesignationName"].ToString();
            data.Gender = reader["Gender"].ToString();
            data.MaritalStatus = reader["MaritalStatus"].ToString();
            // Date columns are also turned into strings with ToString, so their format follows the
            // current culture.
            data.DateOfBirth = reader["DateOfBirth"].ToString();
            data.ContactNo = reader["ContactNo"].ToString();
            data.EmergencyContactNo = reader["EmergencyContactNo"].ToString();
            data.EmailId = reader["EmailId"].ToString();
            // Needs a bigint column, because unboxing to long fails for any other stored type.
            data.AadharNo = (long)reader["AadharNo"];
            data.PanNo = reader["PanNo"].ToString();
            data.FatherName = reader["FatherName"].ToString();
            data.MotherName = reader["MotherName"].ToString();
            data.HusbandName = reader["HusbandName"].ToString();
            data.UniversalAccountNumber = reader["UniversalAccountNumber"].ToString();
            data.BankAccountNumber = reader["BankAccountNumber"].ToString();
            data.BankName = reader["BankName"].ToString();
            data.BankIfscCode = reader["BankIfscCode"].ToString();
            data.BranchCode = reader["BranchCode"].ToString();
            data.EsiNumber = reader["EsiNumber"].ToString();
            data.EpfNumber = reader["EpfNumber"].ToString();
            data.EsiStartDate = reader["EsiStartDate"].ToString();
            data.EpfStartDate = reader["EpfStartDate"].ToString();
            data.ShoeSize = reader["ShoeSize"].ToString();
            data.ShirtSize = reader["ShirtSize"].ToString();
            data.PantSize = reader["PantSize"].ToString();
            // The leave counts are nullable: a NULL column is checked with IsDBNull first and
            // becomes null, and a present value is unboxed as int.
            data.PaidLeave = Convert.IsDBNull(reader["PaidLeave"]) ? null : (int?)reader["PaidLeave"];
            data.CasualLeave = Convert.IsDBNull(reader["CasualLeave"]) ? null : (int?)reader["CasualLeave"];
            data.SickLeave = Convert.IsDBNull(reader["SickLeave"]) ? null : (int?)reader["SickLeave"];
            data.FestivalLeave = Convert.IsDBNull(reader["FestivalLeave"]) ? null : (int?)reader["FestivalLeave"];
            data.DateOfJoining = reader["DateOfJoining"].ToString();
            data.EmployeeType = reader["EmployeeType"].ToString();
            // Same null handling as the leave counts, giving a three-state flag: true, false or
            // null.
            data.Allocated = Convert.IsDBNull(reader["Allocated"]) ? null : (bool?)reader["Allocated"];
            data.DateOfConfirmation = reader["DateOfConfirmation"].ToString();
            data.ActiveDate = reader["ActiveDate"].ToString();
            data.StatusDate = reader["StatusDate"].ToString();
            data.StatusReason = reader["StatusReason"].ToString();
            data.NomineeName = reader["NomineeName"].ToString();
            data.Religion = reader["Religion"].ToString();
            data.EducationalQualification = reader["EducationalQualification"].ToString();
            data.TechnicalQualification = reader["TechnicalQualification"].ToString();
            data.UANDate = reader["UANDate"].ToString();
            data.PermanentAddress1 = reader["PermanentAddress1"].ToString();
            data.PermanentAddress2 = reader["PermanentAddress2"].ToString();
            data.PermanentPostOffice = reader["PermanentPostOffice"].ToString();
            data.PermanentPoliceStation = reader["PermanentPoliceStation"].ToString();
            data.PermanentZone = reader["PermanentZone"].ToString();
            data.PermanentDistrict = reader["PermanentDistrict"].ToString();
            data.PermanentCity = reader["PermanentCity"].ToString();
            data.PermanentArea = reader["PermanentArea"].ToString();
            data.PermanentPincode = reader["PermanentPincode"].ToString();
            data.TemporaryAddress1 = reader["TemporaryAddress1"].ToString();
            data.TemporaryAddress2 = reader["TemporaryAddress2"].ToString();
            data.TemporaryPostOffice = reader["TemporaryPostOffice"].ToString();
            data.TemporaryPoliceStation = reader["TemporaryPoliceStation"].ToString();
            data.TemporaryZone = reader["TemporaryZone"].ToString();
            data.TemporaryDistrict = reader["TemporaryDistrict"].ToString();
            data.TemporaryCity = reader["TemporaryCity"].ToString();
            data.TemporaryArea = reader["TemporaryArea"].ToString();
            data.TemporaryPincode = reader["TemporaryPincode"].ToString();
            data.PermanentLandmark = reader["PermanentLandmark"].ToString();
            data.TemporaryLandmark = reader["TemporaryLandmark"].ToString();
            data.PermanentStateName = reader["PermanentStateName"].ToString();
            data.PermanentCountryName = reader["PermanentCountryName"].ToString();
            data.TemporaryStateName = reader["TemporaryStateName"].ToString();
            data.TemporaryCountryName = reader["TemporaryCountryName"].ToString();
            // Unlike Allocated, this flag is cast directly, so a NULL here fails the mapping.
            data.SameAsPermanentAddress = (bool)reader["SameAsPermanentAddress"];
            data.FirstName = reader["FirstName"].ToString();
            data.MiddleName = reader["MiddleName"].ToString();
            data.LastName = reader["LastName"].ToString();
            data.NatureOfWork = reader["NatureOfWork"].ToString();

            data.DepartmentName = reader["DepartmentName"].ToString();
            data.EmployeeCategoryName = reader["EmployeeCategoryName"].ToString();
            data.CompanyName = reader["CompanyName"].ToString();
            data.SiteName = reader["SiteName"].ToString();
            data.WorkOrderNo = reader["WorkOrderNo"].ToString();
            data.EmployeeName = reader["EmployeeName"].ToString();
            data.WorkOrderDate = reader["WorkOrderDate"].ToString();
            // These combined address strings are read as separate columns from the procedure, next
            // to the individual permanent and temporary address parts above.
            data.PermanentAddress = reader["PermanentAddress"].ToString();    
            data.TemporaryAddress = reader["TemporaryAddress"].ToString();    
            data.PartyName = reader["PartyName"].ToString();    
            data.AttendanceMonth = reader["AttendanceMonth"].ToString();    
            // AttendanceYear is cast to int, while AttendanceMonth is kept as text.
            data.AttendanceYear = (int)reader["AttendanceYear"];    


            return data;
        }
    }
}
