/*
 * Loads one employee's profile, looked up by email address, by calling a single stored procedure
 * and copying a result row into a flat DTO. The public method opens its own connection from the
 * "DefaultConnection" string, runs the procedure and passes each row to the mapper, keeping the
 * last. The mapper is the only place that names the columns and fixes their types. Adding a field
 * therefore means changing both the procedure's result set and the object initializer.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using Microsoft.Extensions.Configuration;

namespace TordaVan.Api.Data.Services
{
    public class EmployeeProfileForMobileRepository : IEmployeeProfileForMobileRepository
    {
        private readonly string _connectionString;
        /// <summary>
        /// GetConnectionString reads the "ConnectionStrings:DefaultConnection" configuration entry
        /// once, and every call then builds its own connection from it.
        /// </summary>
        public EmployeeProfileForMobileRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// Returns a DTO even when the email matches nothing. With no rows, the new
        /// EmployeeProfileForMobileDto created before the read comes back with default values, so
        /// callers must check a field such as EmployeeId rather than test for null.
        /// </summary>
        public async Task<EmployeeProfileForMobileDto> GetEmployeeProfileDetails(string emailId)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (var cmd = new SqlCommand(@"udspEmployeeProfileForMobileApplicationSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // The email is sent as a parameter value, not spliced into SQL text; how it
                    // matches, such as case sensitivity, is decided by the procedure and the
                    // database collation.
                    cmd.Parameters.Add(new SqlParameter("@EmailId", emailId));
                    var response = new EmployeeProfileForMobileDto();
                    await sql.OpenAsync();
                    // The nested using blocks dispose the reader, command and connection in
                    // reverse order, closing the connection even if mapping a row throws.
                    using (var reader = await cmd.ExecuteReaderAsync())
                    {
                        // When the procedure returns more than one row, each one replaces the
                        // previous result, so only the last row is kept.
                        while (await reader.ReadAsync())
                        {
                            response = MapToValue(reader);
                        }
                    }
                    return response;
                }
            }
        }

        /// <summary>
        /// Columns are read by name, so a column missing from the result set throws
        /// IndexOutOfRangeException. Most fields, dates included, are copied as their ToString
        /// text. A DBNull therefore becomes an empty string, and a date-typed column becomes text
        /// formatted by the server's current culture.
        /// </summary>
        private EmployeeProfileForMobileDto MapToValue(SqlDataReader reader)
        {
            // EmployeeId, AadharNo and SameAsPermanentAddress are unboxed directly, so they must
            // be non-null and exactly int, bigint and bit, or an InvalidCastException is thrown.
            // For example, an AadharNo stored as int fails the (long) cast even though the value
            // fits. The four leave counts and Allocated are the only non-string fields that turn
            // DBNull into null.
            var produt = new EmployeeProfileForMobileDto
            {
                EmployeeId = (int)reader["EmployeeId"],
                EmployeeCode = reader["EmployeeCode"].ToString(),
                EmployeeStatus = reader["EmployeeStatus"].ToString(),
                DesignationName = reader["DesignationName"].ToString(),
                Gender = reader["Gender"].ToString(),
                MaritalStatus = reader["MaritalStatus"].ToString(),
                DateOfBirth = reader["DateOfBirth"].ToString(),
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
                EsiStartDate = reader["EsiStartDate"].ToString(),
                EpfStartDate = reader["EpfStartDate"].ToString(),
                ShoeSize = reader["ShoeSize"].ToString(),
                ShirtSize = reader["ShirtSize"].ToString(),
                PantSize = reader["PantSize"].ToString(),
                PaidLeave = Convert.IsDBNull(reader["PaidLeave"]) ? null : (int?)reader["PaidLeave"],
                CasualLeave = Convert.IsDBNull(reader["CasualLeave"]) ? null : (int?)reader["CasualLeave"],
                SickLeave = Convert.IsDBNull(reader["SickLeave"]) ? null : (int?)reader["SickLeave"],
                FestivalLeave = Convert.IsDBNull(reader["FestivalLeave"]) ? null : (int?)reader["FestivalLeave"],
                DateOfJoining = reader["DateOfJoining"].ToString(),
                EmployeeType = reader["EmployeeType"].ToString(),
                Allocated = Convert.IsDBNull(reader["Allocated"]) ? null : (bool?)reader["Allocated"],
                DateOfConfirmation = reader["DateOfConfirmation"].ToString(),
                ActiveDate = reader["ActiveDate"].ToString(),
                StatusDate = reader["StatusDate"].ToString(),
                StatusReason = reader["StatusReason"].ToString(),
                NomineeName = reader["NomineeName"].ToString(),
                Religion = reader["Religion"].ToString(),
                EducationalQualification = reader["EducationalQualification"].ToString(),
                TechnicalQualification = reader["TechnicalQualification"].ToString(),
                UANDate = reader["UANDate"].ToString(),
                PermanentAddress1 = reader["PermanentAddress1"].ToString(),
                PermanentAddress2 = reader["PermanentAddress2"].ToString(),
                PermanentPostOffice = reader["PermanentPostOffice"].ToString(),
                PermanentPoliceStation = reader["PermanentPoliceStation"].ToString(),
                PermanentZone = reader["PermanentZone"].ToString(),
                PermanentDistrict = reader["PermanentDistrict"].ToString(),
                PermanentCity = reader["PermanentCity"].ToString(),
                PermanentArea = reader["PermanentArea"].ToString(),
                PermanentPincode = reader["PermanentPincode"].ToString(),
                TemporaryAddress1 = reader["TemporaryAddress1"].ToString(),
                TemporaryAddress2 = reader["TemporaryAddress2"].ToString(),
                TemporaryPostOffice = reader["TemporaryPostOffice"].ToString(),
                TemporaryPoliceStation = reader["TemporaryPoliceStation"].ToString(),
                TemporaryZone = reader["TemporaryZone"].ToString(),
                TemporaryDistrict = reader["TemporaryDistrict"].ToString(),
                TemporaryCity = reader["TemporaryCity"].ToString(),
                TemporaryArea = reader["TemporaryArea"].ToString(),
                TemporaryPincode = reader["TemporaryPincode"].ToString(),
                PermanentLandmark = reader["PermanentLandmark"].ToString(),
                TemporaryLandmark = reader["TemporaryLandmark"].ToString(),
                PermanentStateName = reader["PermanentStateName"].ToString(),
                PermanentCountryName = reader["PermanentCountryName"].ToString(),
                TemporaryStateName = reader["TemporaryStateName"].ToString(),
                TemporaryCountryName = reader["TemporaryCountryName"].ToString(),
                SameAsPermanentAddress = (bool)reader["SameAsPermanentAddress"],
                FirstName = reader["FirstName"].ToString(),
                MiddleName = reader["MiddleName"].ToString(),
                LastName = reader["LastName"].ToString(),
                NatureOfWork = reader["NatureOfWork"].ToString(),
                DepartmentName = reader["DepartmentName"].ToString(),
                EmployeeCategoryName = reader["EmployeeCategoryName"].ToString(),
                CompanyName = reader["CompanyName"].ToString(),
                EmployeeName = reader["EmployeeName"].ToString(),
                PermanentAddress = reader["PermanentAddress"].ToString(),
                TemporaryAddress = reader["TemporaryAddress"].ToString(),
            };

            // Handed back to GetEmployeeProfileDetails, which keeps it unless a later row replaces
            // it.
            return produt;
        }
    }
}
