/*
 * Runs a stored-procedure search for employees and turns every returned row into an EmployeeDto,
 * wrapped in a ResultMessage. EmployeeSearchList opens its own connection for each call, binds the
 * five search filters as parameters, and streams the rows through MapToEmployeeSearch one at a
 * time. Database, connection and mapping errors all happen inside one try block, so they come back
 * as a Fail result carrying the exception message rather than as a thrown exception. The only
 * shared state is the connection string, read once from configuration when the repository is
 * built.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Data.Interfaces;
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace TordaVan.Api.Data.Services
{
    /// <summary>
    /// Each call creates and disposes its own SqlConnection, so instances hold no open connection
    /// between calls and can serve concurrent requests.
    /// </summary>
    public class EmployeeSearchRepository : IEmployeeSearchRepository
    {
        /// <summary>
        /// Read once at construction and reused for every search; it is never reloaded if
        /// configuration changes later.
        /// </summary>
        private readonly string _connectionString;
        public EmployeeSearchRepository(IConfiguration configuration)
        {
            // Looks up ConnectionStrings:DefaultConnection; a missing entry only shows up when
            // OpenAsync runs inside the try, so it reaches the caller as a Fail result.
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }
        /// <summary>
        /// All five filters are always sent; how zero or empty values narrow or widen the search is
        /// decided by the stored procedure, not here.
        /// </summary>
        public async Task<ResultMessage> EmployeeSearchList(int companyId,string empCode,int employeeId,string universalAccountNumber,int designationId)
        {
            // The using blocks dispose the connection on every path, including the return from the
            // catch block, so no connection is left open after a failure.
            using (var sql = new SqlConnection(_connectionString))
            {
                using (var cmd = new SqlCommand("udspEmployeeSearchSelect", sql))
                {
                    // Without StoredProcedure the name would be sent as plain SQL text and the
                    // procedure would not receive the named parameters.
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));
                    // A parameter whose value is a C# null is treated by ADO.NET as not supplied,
                    // so a null empCode or universalAccountNumber leaves the procedure to use its
                    // own default or fail.
                    cmd.Parameters.Add(new SqlParameter("@EmpCode", empCode));
                    cmd.Parameters.Add(new SqlParameter("@EmployeeId", employeeId));
                    cmd.Parameters.Add(new SqlParameter("@UniversalAccountNumber", universalAccountNumber));
                    cmd.Parameters.Add(new SqlParameter("@DesignationId", designationId));

                    // The list starts empty and grows one entry per row, so a search that matches
                    // nothing yields an empty list.
                    List<EmployeeDto> response = new List<EmployeeDto>();
                    try
                    {
                        // Opening inside the try means connection failures, such as a bad server
                        // name or login, are turned into a Fail result too.
                        await sql.OpenAsync();
                        // The reader is disposed before the result is built, which frees the
                        // connection for disposal by the outer using.
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            // Each ReadAsync moves to the next row and returns false after the
                            // last one, ending the loop; for example, three matching rows give
                            // three MapToEmployeeSearch calls.
                            while (await reader.ReadAsync())
                            {
                                // Mapping runs inside the try, so one bad row, for example a null
                                // in a column that is cast without a DBNull check, aborts the
                                // whole search and the rows already mapped are thrown away.
                                response.Add(MapToEmployeeSearch(reader));
                            }
                        }

                        if (response != null)
                        {
                            // The list is returned even when it holds no rows, so callers see
                            // Success with an empty body for a search that matches nothing.
                            return new ResultMessage() { StatusCode = MessageStatus.Success, MessageBody = response };
                        }
                        else
                        {
                            return new ResultMessage() { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception ex)
                    {
                        // Only the exception's Message is passed back; its type and stack trace
                        // are lost, so callers cannot tell a connection failure from a mapping
                        // failure except by the text.
                        return new ResultMessage() { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };

                    }
                }
            }
        }

        /// <summary>
        /// Reads the columns of the current row by name, so the order of columns in the procedure's
        /// result set does not matter, but every named column must be present or the indexer throws
        /// IndexOutOfRangeException, which the caller's catch turns into Fail.
        /// </summary>
        private EmployeeDto MapToEmployeeSearch(SqlDataReader reader)
        {
            // Three conversion rules apply: text columns use ToString, so a database null becomes
            // an empty string; fields cast straight to int, long, bool or DateTime unbox directly,
            // so the column must hold exactly that type and must not be null or an
            // InvalidCastException is thrown; nullable fields check Convert.IsDBNull first. For
            // example, a null SiteId maps to null and 42 maps to 42, while a null DepartmentId
            // throws.
            return new EmployeeDto()
            {
                EmployeeId = (int)reader["EmployeeId"],
                EmployeeCode = reader["EmployeeCode"].ToString(),
                FirstName = reader["FirstName"].ToString(),
                MiddleName = reader["MiddleName"].ToString(),
                LastName = reader["LastName"].ToString(),
                SiteId = Convert.IsDBNull(reader["SiteId"]) ? (int?)null : (int?)reader["SiteId"],
                EmployeeStatus = reader["EmployeeStatus"].ToString(),
                DesignationId = (int)reader["DesignationId"],
                Gender = reader["Gender"].ToString(),
                MaritalStatus = reader["MaritalStatus"].ToString(),
                DateOfBirth = (DateTime)reader["DateOfBirth"],
                ContactNo = reader["ContactNo"].ToString(),
                EmergencyContactNo = reader["EmergencyContactNo"].ToString(),
                EmailId = reader["EmailId"].ToString(),
                AadharNo = (long)reader["AadharNo"],
                PanNo = reader["PanNo"].ToString(),
                FatherName = reader["FatherName"].ToString(),
                MotherName = reader["MotherName"].ToString(),
                HusbandName = reader["HusbandName"].ToString(),
                UniversalAccountNumber = reader["UniversalAccountNumber"].ToString(),
                BankAccountNumber = reader["BankAccountNumber"].ToString(),
                BankName = reader["BankName"].ToString(),
                BankIfscCode = reader["BankIfscCode"].ToString(),
                BranchCode = reader["BranchCode"].ToString(),
                EsiNumber = reader["EsiNumber"].ToString(),
                EpfNumber = reader["EpfNumber"].ToString(),
                EsiStartDate = Convert.IsDBNull(reader["EsiStartDate"]) ? (DateTime?)null : (DateTime?)reader["EsiStartDate"],
                EpfStartDate = Convert.IsDBNull(reader["EpfStartDate"]) ? (DateTime?)null : (DateTime?)reader["EpfStartDate"],
                ShoeSize = reader["ShoeSize"].ToString(),
                ShirtSize = reader["ShirtSize"].ToString(),
                PantSize = reader["PantSize"].ToString(),
                PaidLeave = Convert.IsDBNull(reader["PaidLeave"]) ? (int?)null : (int?)reader["PaidLeave"],
                CasualLeave = Convert.IsDBNull(reader["CasualLeave"]) ? (int?)null : (int?)reader["CasualLeave"],
                SickLeave = Convert.IsDBNull(reader["SickLeave"]) ? (int?)null : (int?)reader["SickLeave"],
                FestivalLeave = Convert.IsDBNull(reader["FestivalLeave"]) ? (int?)null : (int?)reader["FestivalLeave"],
                DateOfJoining = Convert.IsDBNull(reader["DateOfJoining"]) ? (DateTime?)null : (DateTime?)reader["DateOfJoining"],
                CompanyId = Convert.IsDBNull(reader["CompanyId"]) ? (int?)null : (int?)reader["CompanyId"],
                EmployeeType = reader["EmployeeType"].ToString(),
                DateOfConfirmation = Convert.IsDBNull(reader["DateOfConfirmation"]) ? (DateTime?)null : (DateTime?)reader["DateOfConfirmation"],
                ActiveDate = Convert.IsDBNull(reader["ActiveDate"]) ? (DateTime?)null : (DateTime?)reader["ActiveDate"],
                StatusDate = Convert.IsDBNull(reader["StatusDate"]) ? (DateTime?)null : (DateTime?)reader["StatusDate"],
                StatusReason = reader["StatusReason"].ToString(),
                NomineeName = reader["NomineeName"].ToString(),
                Religion = reader["Religion"].ToString(),
                EducationalQualification = reader["EducationalQualification"].ToString(),
                TechnicalQualification = reader["TechnicalQualification"].ToString(),
                UANDate = Convert.IsDBNull(reader["UANDate"]) ? (DateTime?)null : (DateTime?)reader["UANDate"],
                EmployeeCategoryId = (int)reader["EmployeeCategoryId"],
                EmployeeCategoryName = reader["EmployeeCategoryName"].ToString(),
                DepartmentId = (int)reader["DepartmentId"],
                NatureOfWorkId = (int)reader["NatureOfWorkId"],
                DepartmentName = reader["DepartmentName"].ToString(),
                NatureOfWork = reader["NatureOfWork"].ToString(),
                AddressId = (int)reader["AddressId"],
                PermanentAddress1 = reader["PermanentAddress1"].ToString(),
                PermanentAddress2 = reader["PermanentAddress2"].ToString(),
                PermanentPostOffice = reader["PermanentPostOffice"].ToString(),
                PermanentPoliceStation = reader["PermanentPoliceStation"].ToString(),
                PermanentZoneId = Convert.IsDBNull(reader["PermanentZoneId"]) ? (int?)null : (int?)reader["PermanentZoneId"],
                PermanentSubZoneId = Convert.IsDBNull(reader["PermanentSubZoneId"]) ? (int?)null : (int?)reader["PermanentSubZoneId"],
                PermanentDistrictId = (int)reader["PermanentDistrictId"],
                PermanentCityId = Convert.IsDBNull(reader["PermanentCityId"]) ? (int?)null : (int?)reader["PermanentCityId"],
                PermanentAreaId = Convert.IsDBNull(reader["PermanentAreaId"]) ? (int?)null : (int?)reader["PermanentAreaId"],
                PermanentPincode = (int)reader["PermanentPincode"],
                SameAsPermanentAddress = (bool)reader["SameAsPermanentAddress"],
                TemporaryAddress1 = reader["TemporaryAddress1"].ToString(),
                TemporaryAddress2 = reader["TemporaryAddress2"].ToString(),
                TemporaryPostOffice = reader["TemporaryPostOffice"].ToString(),
                TemporaryPoliceStation = reader["TemporaryPoliceStation"].ToString(),
                TemporaryZoneId = Convert.IsDBNull(reader["TemporaryZoneId"]) ? (int?)null : (int?)reader["TemporaryZoneId"],
                TemporarySubZoneId = Convert.IsDBNull(reader["TemporarySubZoneId"]) ? (int?)null : (int?)reader["TemporarySubZoneId"],
                TemporaryDistrictId = Convert.IsDBNull(reader["TemporaryDistrictId"]) ? (int?)null : (int?)reader["TemporaryDistrictId"],
                TemporaryCityId = Convert.IsDBNull(reader["TemporaryCityId"]) ? (int?)null : (int?)reader["TemporaryCityId"],
                TemporaryAreaId = Convert.IsDBNull(reader["TemporaryAreaId"]) ? (int?)null : (int?)reader["TemporaryAreaId"],
                TemporaryPincode = Convert.IsDBNull(reader["TemporaryPincode"]) ? (int?)null : (int?)reader["TemporaryPincode"],
                TemporaryStateId = Convert.IsDBNull(reader["TemporaryStateId"]) ? (int?)null : (int?)reader["TemporaryStateId"],
                TemporaryCountryId = Convert.IsDBNull(reader["TemporaryCountryId"]) ? (int?)null : (int?)reader["TemporaryCountryId"],
                DesignationName = reader["DesignationName"].ToString(),
                PermanentDistrict = reader["PermanentDistrict"].ToString(),
                TemporaryDistrict = reader["TemporaryDistrict"].ToString(),
                PermanentZone = reader["PermanentZone"].ToString(),
                TemporaryZone = reader["TemporaryZone"].ToString(),
                PermanentCityName = reader["PermanentCityName"].ToString(),
                TemporaryCityName = reader["TemporaryCityName"].ToString(),
                PermanentArea = reader["PermanentArea"].ToString(),
                TemporaryArea = reader["TemporaryArea"].ToString(),
                SiteName = reader["SiteName"].ToString(),
                PermanentStateId = (int)reader["PermanentStateId"],
                PermanentCountryId = (int)reader["PermanentCountryId"],
                PermanentLandmark = reader["PermanentLandmark"].ToString(),
                TemporaryLandmark = reader["TemporaryLandmark"].ToString(),
                DateOfBirthString = reader["DateOfBirthString"].ToString(),
                EsiStartDateString = reader["EsiStartDateString"].ToString(),
                EpfStartDateString = reader["EpfStartDateString"].ToString(),
                DateOfJoiningString = reader["DateOfJoiningString"].ToString(),
                DateOfConfirmationString = reader["DateOfConfirmationString"].ToString(),
                ActiveDateString = reader["ActiveDateString"].ToString(),
                StatusDateString = reader["StatusDateString"].ToString(),
                UANDateString = reader["UANDateString"].ToString(),
                CompanyName = reader["CompanyName"].ToString(),
                PermanentCountry = reader["PermanentCountry"].ToString(),
                TemporaryCountry = reader["TemporaryCountry"].ToString(),
                PermanentStateName = reader["PermanentStateName"].ToString(),
                TemporaryStateName = reader["TemporaryStateName"].ToString(),
                PermanentSubZoneName = reader["PermanentSubZoneName"].ToString(),
                TemporarySubZoneName = reader["TemporarySubZoneName"].ToString(),
                EmployeeName = reader["EmployeeName"].ToString(),
            };
        }
    }
}
