/*
 * Reads and writes employee records in SQL Server by calling stored procedures through ADO.NET,
 * opening one short-lived SqlConnection per public method from the DefaultConnection string
 * captured in the constructor. Read methods open the connection, stream rows from a SqlDataReader
 * and pass each row to a private mapper that builds a DTO or dropdown model by column name. Write
 * methods fill SqlParameters from a DTO, replace null values with DBNull where they loop for it,
 * and run the procedure without reading results. The connection string is the only state kept
 * between calls, so calls share no connection or command and need no particular order. Only
 * GetEmployee catches exceptions and wraps the outcome in a ResultMessage; every other method lets
 * them reach its caller.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using System.Data.SqlClient;
using Microsoft.Extensions.Configuration;
using System.Data;

namespace TordaVan.Api.Data.Services
{
    /// <summary>
    /// Implements IEmployeeRepository by naming a stored procedure in each method and copying every
    /// DTO property to or from a named column or parameter by hand. Adding a field therefore means
    /// changing the DTO, the stored procedure, and whichever mapper or parameter list touches that
    /// procedure. A column read by a mapper but missing from its procedure's result raises
    /// IndexOutOfRangeException, and a column of a different type raises InvalidCastException.
    /// </summary>
    public class EmployeeRepository : IEmployeeRepository
    {
        /// <summary>
        /// Read-only after construction; each method builds a fresh SqlConnection from it, so an
        /// instance never holds an open connection between calls.
        /// </summary>
        private readonly string _connectionString;

        /// <summary>
        /// GetConnectionString looks up the DefaultConnection entry under the ConnectionStrings
        /// section. Nothing checks the result here, so a missing entry leaves the field null, and
        /// the problem surfaces only when a method later builds or opens a connection.
        /// </summary>
        public EmployeeRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// Runs udspEmployeeTemporaryListSelect with no parameters and returns one EmployeeDto per
        /// row, built by MapToTemporaryList. Which employees appear is decided entirely by the
        /// procedure. A result with no rows gives an empty list, not null. Any SQL or mapping
        /// exception propagates to the caller, and the using blocks still close the reader and the
        /// connection.
        /// </summary>
        public async Task<List<EmployeeDto>> GetEmployeeTemporaryList()
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspEmployeeTemporaryListSelect", sql))
                {
                    // Tells SqlClient to treat the command text as a procedure name and to pass
                    // the Parameters collection as its arguments, matched by name; every method
                    // here sets it the same way.
                    cmd.CommandType = CommandType.StoredProcedure;
                    List<EmployeeDto> response = new List<EmployeeDto>();
                    // The connection opens only once the command and list are ready, just before
                    // execution, because ExecuteReaderAsync needs an open connection. With ADO.NET
                    // pooling, a new SqlConnection per call normally reuses a pooled physical
                    // connection.
                    await sql.OpenAsync();

                    // The reader is disposed before the connection's using block ends, and the
                    // list is fully built before returning, so no caller ever holds a live reader.
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        // ReadAsync moves forward one row at a time and returns false after the
                        // last row. Each row is mapped at once because the reader's indexer only
                        // exposes the current row.
                        while (await reader.ReadAsync())
                        {
                            // MapToTemporaryList reads the current row by column name, so a schema
                            // change in the procedure shows up on the first row as
                            // IndexOutOfRangeException or InvalidCastException.
                            response.Add(MapToTemporaryList(reader));
                        }
                    }

                    // The return comes after the reader's using block has closed it. Leaving the
                    // outer using then closes the connection and returns it to the pool.
                    return response;
                }
            }
        }

        /// <summary>
        /// Runs udspEmployeeProfileSelect for one employee id and maps every returned row with
        /// MapToValue. Although it filters on a single id, the result is a list: if the procedure
        /// returns several rows, each becomes its own EmployeeProfileDto, and an unknown id yields
        /// an empty list.
        /// </summary>
        public async Task<List<EmployeeProfileDto>> GetEmployeeProfile(int employeeId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspEmployeeProfileSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // The int goes through the object overload of SqlParameter, so SqlClient
                    // infers an Int parameter from the value. The name must match the procedure's
                    // declared parameter.
                    cmd.Parameters.Add(new SqlParameter("@EmployeeId", employeeId));
                    List<EmployeeProfileDto> response = new List<EmployeeProfileDto>();
                    await sql.OpenAsync();

                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            response.Add(MapToValue(reader));
                        }
                    }

                    return response;
                }
            }
        }

        /// <summary>
        /// Builds the profile DTO from the current row, with null rules that differ from the other
        /// mappers. Address, pincode and pay-rate columns (BasicRate, HraRate, FixedDa, VariableDa)
        /// are read through ToString, so they accept any column type and turn NULL into an empty
        /// string. EmployeeId, DesignationId, DateOfBirth and AadharNo are unboxed directly, so
        /// they must be non-NULL and come back as Int32, DateTime and Int64 respectively.
        /// </summary>
        private EmployeeProfileDto MapToValue(SqlDataReader reader)
        {
            // Only SiteId, EsiStartDate and EpfStartDate are tested with Convert.IsDBNull, and
            // each is read twice: once for the test and once for the cast. A NULL in any directly
            // cast column throws InvalidCastException, which fails the whole GetEmployeeProfile
            // call instead of skipping the row.
            EmployeeProfileDto objEmployee = new EmployeeProfileDto()
            {
                EmployeeId = (int)reader["EmployeeId"],
                EmployeeCode = reader["EmployeeCode"].ToString(),
                FirstName = reader["FirstName"].ToString(),
                MiddleName = reader["MiddleName"].ToString(),
                LastName = reader["LastName"].ToString(),
                SiteId = !Convert.IsDBNull(reader["SiteId"]) ? (int?)reader["SiteId"] : null,
                SiteName = reader["SiteName"].ToString(),
                EmployeeStatus = reader["EmployeeStatus"].ToString(),
                DesignationId = (int)reader["DesignationId"],
                DesignationName = reader["DesignationName"].ToString(),
                Gender = reader["Gender"].ToString(),
                DateOfBirth = (DateTime)reader["DateOfBirth"],
                ContactNo = reader["ContactNo"].ToString(),
                EmailId = reader["EmailId"].ToString(),
                AadharNo = (long)reader["AadharNo"],
                PanNo = reader["PanNo"].ToString(),
                FatherName = reader["FatherName"].ToString(),
                MotherName = reader["MotherName"].ToString(),
                UniversalAccountNumber = reader["UniversalAccountNumber"].ToString(),
                BankAccountNumber = reader["BankAccountNumber"].ToString(),
                BankName = reader["BankName"].ToString(),
                BankIfscCode = reader["BankIfscCode"].ToString(),
                BranchCode = reader["BranchCode"].ToString(),
                EsiNumber = reader["EsiNumber"].ToString(),
                EpfNumber = reader["EpfNumber"].ToString(),
                EsiStartDate = !Convert.IsDBNull(reader["EsiStartDate"]) ? (DateTime?)reader["EsiStartDate"] : null,
                EpfStartDate = !Convert.IsDBNull(reader["EpfStartDate"]) ? (DateTime?)reader["EpfStartDate"] : null,
                ShoeSize = reader["ShoeSize"].ToString(),
                ShirtSize = reader["ShirtSize"].ToString(),
                PantSize = reader["PantSize"].ToString(),
                PermanentAddress1 = reader["PermanentAddress1"].ToString(),
                PermanentAddress2 = reader["PermanentAddress2"].ToString(),
                PermanentCityName = reader["PermanentCityName"].ToString(),
                PermanentPincode = reader["PermanentPincode"].ToString(),
                PermanentPoliceStation = reader["PermanentPoliceStation"].ToString(),
                PermanentPostOffice = reader["PermanentPostOffice"].ToString(),
                TemporaryAddress1 = reader["TemporaryAddress1"].ToString(),
                TemporaryAddress2 = reader["TemporaryAddress2"].ToString(),
                TemporaryCityName = reader["TemporaryCityName"].ToString(),
                TemporaryPincode = reader["TemporaryPincode"].ToString(),
                TemporaryPoliceStation = reader["TemporaryPoliceStation"].ToString(),
                TemporaryPostOffice = reader["TemporaryPostOffice"].ToString(),
                BasicRate = reader["BasicRate"].ToString(),
                HraRate = reader["HraRate"].ToString(),
                FixedDa = reader["FixedDa"].ToString(),
                VariableDa = reader["VariableDa"].ToString(),
            };
            return objEmployee;
        }

        public async Task<ResultMessage> GetEmployee(int companyId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspEmployeeSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));

                    List<EmployeeDto> response = new List<EmployeeDto>();
                    // The try starts after the connection and command are constructed, so it
                    // covers only opening, executing, reading and mapping. A malformed connection
                    // string, which SqlConnection's constructor rejects, is thrown before this
                    // point.
                    try
                    {
                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                // MapToValueEmployee casts many columns directly, so a single row
                                // with NULL in a column such as DepartmentId or PermanentPincode
                                // throws here. Through the catch below, that one row turns the
                                // whole call into a Fail result.
                                response.Add(MapToValueEmployee(reader));
                            }
                        }

                        if (response != null)
                        {
                            // MessageBody holds the List<EmployeeDto> itself, so a caller must
                            // treat it as that list when StatusCode is Success. The other branches
                            // put a status value or the exception message in the same property.
                            return new ResultMessage
                            {
                                StatusCode =  MessageStatus.Success,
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
                        // Any exception raised inside the try is reduced to its Message text: a
                        // connection failure, a missing procedure, or an InvalidCastException from
                        // mapping. The exception type and stack trace are not kept in the result.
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
        /// Loads one employee by id through udspEmployeeSelect and maps rows with MapToDetail. It
        /// starts from a blank EmployeeDto, so an id with no rows returns that blank object with
        /// default property values rather than null. Exceptions are not caught here, unlike
        /// GetEmployee.
        /// </summary>
        public async Task<EmployeeDto> GetEmployeeDetails(int employeeId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                // Same procedure as GetEmployee, called here with @EmployeeId only. MapToDetail
                // reads fewer columns than MapToValueEmployee, which is harmless because the
                // reader ignores columns nobody asks for.
                using (SqlCommand cmd = new SqlCommand("udspEmployeeSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@EmployeeId", employeeId));

                    EmployeeDto response = new EmployeeDto();
                    await sql.OpenAsync();

                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        // Each row replaces the previous result instead of being added, so with
                        // several rows earlier ones are mapped and discarded and only the last
                        // reaches the caller.
                        while (await reader.ReadAsync())
                        {
                            response = MapToDetail(reader);
                        }
                    }

                    return response;
                }
            }
        }

        /// <summary>
        /// Maps a row of udspEmployeeSelect for the company-wide list in GetEmployee. It reads the
        /// widest column set in this class: on top of what MapToDetail reads, it adds the zone,
        /// sub-zone, city, area, state and country names, the preformatted date strings,
        /// CompanyName and EmployeeName. The procedure's result must include every one of these
        /// columns or the indexer throws IndexOutOfRangeException.
        /// </summary>
        private EmployeeDto MapToValueEmployee(SqlDataReader reader)
        {
            // Some columns are cast straight to a value type: EmployeeId, DesignationId,
            // DateOfBirth, AadharNo, EmployeeCategoryId, DepartmentId, NatureOfWorkId, AddressId,
            // PermanentDistrictId, PermanentPincode, SameAsPermanentAddress, PermanentStateId and
            // PermanentCountryId. These must be non-NULL and of exactly the cast CLR type, because
            // unboxing does not convert. Nullable columns pass through Convert.IsDBNull first.
            // String fields use ToString, which turns NULL into an empty string, so callers cannot
            // tell NULL from an empty value.
            return new EmployeeDto
            {
                EmployeeId = (int)reader["EmployeeId"],
                EmployeeCode = reader["EmployeeCode"].ToString(),
                FirstName = reader["FirstName"].ToString(),
                MiddleName = reader["MiddleName"].ToString(),
                LastName = reader["LastName"].ToString(),
                SiteId = !Convert.IsDBNull(reader["SiteId"]) ? (int?)reader["SiteId"] : null,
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
                EsiStartDate = !Convert.IsDBNull(reader["EsiStartDate"]) ? (DateTime?)reader["EsiStartDate"] : null,
                EpfStartDate = !Convert.IsDBNull(reader["EpfStartDate"]) ? (DateTime?)reader["EpfStartDate"] : null,

                ShoeSize = reader["ShoeSize"].ToString(),
                ShirtSize = reader["ShirtSize"].ToString(),
                PantSize = reader["PantSize"].ToString(),
                PaidLeave = !Convert.IsDBNull(reader["PaidLeave"]) ? (int?)reader["PaidLeave"] : null,
                CasualLeave = !Convert.IsDBNull(reader["CasualLeave"]) ? (int?)reader["CasualLeave"] : null,
                SickLeave = !Convert.IsDBNull(reader["SickLeave"]) ? (int?)reader["SickLeave"] : null,
                FestivalLeave = !Convert.IsDBNull(reader["FestivalLeave"]) ? (int?)reader["FestivalLeave"] : null,

                DateOfJoining = !Convert.IsDBNull(reader["DateOfJoining"]) ? (DateTime?)reader["DateOfJoining"] : null, 
                CompanyId = !Convert.IsDBNull(reader["CompanyId"]) ? (int?)reader["CompanyId"] : null, 
                EmployeeType = reader["EmployeeType"].ToString(),
                DateOfConfirmation = !Convert.IsDBNull(reader["DateOfConfirmation"]) ? (DateTime?)reader["DateOfConfirmation"] : null,
                ActiveDate = !Convert.IsDBNull(reader["ActiveDate"]) ? (DateTime?)reader["ActiveDate"] : null,
                StatusDate = !Convert.IsDBNull(reader["StatusDate"]) ? (DateTime?)reader["StatusDate"] : null,
                StatusReason = reader["StatusReason"].ToString(),

                NomineeName = reader["NomineeName"].ToString(),
                Religion = reader["Religion"].ToString(),

                EducationalQualification = reader["EducationalQualification"].ToString(),
                TechnicalQualification = reader["TechnicalQualification"].ToString(),

                UANDate = !Convert.IsDBNull(reader["UANDate"]) ? (DateTime?)reader["UANDate"] : null,


                EmployeeCategoryId = (int)reader["EmployeeCategoryId"],
                EmployeeCategoryName = reader["EmployeeCategoryName"].ToString(),

                DepartmentId = (int)reader["DepartmentId"],
                NatureOfWorkId = (int)reader["NatureOfWorkId"],

                DepartmentName = reader["DepartmentName"].ToString(),
                NatureOfWork = reader["NatureOfWork"].ToString(),


                // Permanent Address Details
                AddressId = (int)reader["AddressId"],
                PermanentAddress1 = reader["PermanentAddress1"].ToString(),
                PermanentAddress2 = reader["PermanentAddress2"].ToString(),
                PermanentPostOffice = reader["PermanentPostOffice"].ToString(),
                PermanentPoliceStation = reader["PermanentPoliceStation"].ToString(),
                PermanentZoneId = !Convert.IsDBNull(reader["PermanentZoneId"]) ? (int?)reader["PermanentZoneId"] : null,
                PermanentSubZoneId = !Convert.IsDBNull(reader["PermanentSubZoneId"]) ? (int?)reader["PermanentSubZoneId"] : null,
                PermanentDistrictId = (int)reader["PermanentDistrictId"],
                PermanentCityId = !Convert.IsDBNull(reader["PermanentCityId"]) ? (int?)reader["PermanentCityId"] : null,
                PermanentAreaId = !Convert.IsDBNull(reader["PermanentAreaId"]) ? (int?)reader["PermanentAreaId"] : null,
                PermanentPincode = (int)reader["PermanentPincode"],

                // Same as Permanent flag
                SameAsPermanentAddress = (bool)reader["SameAsPermanentAddress"],

                // Temporary Address Details
                TemporaryAddress1 = reader["TemporaryAddress1"].ToString(),
                TemporaryAddress2 = reader["TemporaryAddress2"].ToString(),
                TemporaryPostOffice = reader["TemporaryPostOffice"].ToString(),
                TemporaryPoliceStation = reader["TemporaryPoliceStation"].ToString(),
                TemporaryZoneId = !Convert.IsDBNull(reader["TemporaryZoneId"]) ? (int?)reader["TemporaryZoneId"] : null,
                TemporarySubZoneId = !Convert.IsDBNull(reader["TemporarySubZoneId"]) ? (int?)reader["TemporarySubZoneId"] : null,
                TemporaryDistrictId = !Convert.IsDBNull(reader["TemporaryDistrictId"]) ? (int?)reader["TemporaryDistrictId"] : null,
                TemporaryCityId = !Convert.IsDBNull(reader["TemporaryCityId"]) ? (int?)reader["TemporaryCityId"] : null,
                TemporaryAreaId = !Convert.IsDBNull(reader["TemporaryAreaId"]) ? (int?)reader["TemporaryAreaId"] : null,
                TemporaryPincode = !Convert.IsDBNull(reader["TemporaryPincode"]) ? (int?)reader["TemporaryPincode"] : null,
                TemporaryStateId = !Convert.IsDBNull(reader["TemporaryStateId"]) ? (int?)reader["TemporaryStateId"] : null,
                TemporaryCountryId = !Convert.IsDBNull(reader["TemporaryCountryId"]) ? (int?)reader["TemporaryCountryId"] : null,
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

        /// <summary>
        /// Maps the single-employee row for GetEmployeeDetails, using the same null rules as
        /// MapToValueEmployee. It reads the same identity, statutory, leave, category, address-id
        /// and landmark columns. It does not read the zone, city, area, state and country names,
        /// the preformatted date strings, CompanyName or EmployeeName, so this mapper leaves those
        /// properties unset.
        /// </summary>
        private EmployeeDto MapToDetail(SqlDataReader reader)
        {
            // Permanent and temporary address fields differ in nullability. With PermanentPincode
            // 700001 and TemporaryPincode NULL, the row maps to 700001 and null, but a NULL
            // PermanentPincode throws InvalidCastException. The district, state and country ids
            // follow the same pattern: required on the permanent side, optional on the temporary
            // side.
            return new EmployeeDto
            {
                EmployeeId = (int)reader["EmployeeId"],
                EmployeeCode = reader["EmployeeCode"].ToString(),
                FirstName = reader["FirstName"].ToString(),
                MiddleName = reader["MiddleName"].ToString(),
                LastName = reader["LastName"].ToString(),
                SiteId = !Convert.IsDBNull(reader["SiteId"]) ? (int?)reader["SiteId"] : null,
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
                EsiStartDate = !Convert.IsDBNull(reader["EsiStartDate"]) ? (DateTime?)reader["EsiStartDate"] : null,
                EpfStartDate = !Convert.IsDBNull(reader["EpfStartDate"]) ? (DateTime?)reader["EpfStartDate"] : null,

                ShoeSize = reader["ShoeSize"].ToString(),
                ShirtSize = reader["ShirtSize"].ToString(),
                PantSize = reader["PantSize"].ToString(),
                PaidLeave = !Convert.IsDBNull(reader["PaidLeave"]) ? (int?)reader["PaidLeave"] : null,
                CasualLeave = !Convert.IsDBNull(reader["CasualLeave"]) ? (int?)reader["CasualLeave"] : null,
                SickLeave = !Convert.IsDBNull(reader["SickLeave"]) ? (int?)reader["SickLeave"] : null,
                FestivalLeave = !Convert.IsDBNull(reader["FestivalLeave"]) ? (int?)reader["FestivalLeave"] : null,

                DateOfJoining = !Convert.IsDBNull(reader["DateOfJoining"]) ? (DateTime?)reader["DateOfJoining"] : null,
                CompanyId = !Convert.IsDBNull(reader["CompanyId"]) ? (int?)reader["CompanyId"] : null,
                EmployeeType = reader["EmployeeType"].ToString(),
                DateOfConfirmation = !Convert.IsDBNull(reader["DateOfConfirmation"]) ? (DateTime?)reader["DateOfConfirmation"] : null,
                ActiveDate = !Convert.IsDBNull(reader["ActiveDate"]) ? (DateTime?)reader["ActiveDate"] : null,
                StatusDate = !Convert.IsDBNull(reader["StatusDate"]) ? (DateTime?)reader["StatusDate"] : null,
                StatusReason = reader["StatusReason"].ToString(),

                NomineeName = reader["NomineeName"].ToString(),
                Religion = reader["Religion"].ToString(),

                EducationalQualification = reader["EducationalQualification"].ToString(),
                TechnicalQualification = reader["TechnicalQualification"].ToString(),

                UANDate = !Convert.IsDBNull(reader["UANDate"]) ? (DateTime?)reader["UANDate"] : null,


                EmployeeCategoryId = (int)reader["EmployeeCategoryId"],
                DepartmentId = (int)reader["DepartmentId"],
                NatureOfWorkId = (int)reader["NatureOfWorkId"],

                EmployeeCategoryName = reader["EmployeeCategoryName"].ToString(),
                DepartmentName = reader["DepartmentName"].ToString(),
                NatureOfWork = reader["NatureOfWork"].ToString(),


                // Permanent Address Details
                AddressId = (int)reader["AddressId"],
                PermanentAddress1 = reader["PermanentAddress1"].ToString(),
                PermanentAddress2 = reader["PermanentAddress2"].ToString(),
                PermanentPostOffice = reader["PermanentPostOffice"].ToString(),
                PermanentPoliceStation = reader["PermanentPoliceStation"].ToString(),
                PermanentZoneId = !Convert.IsDBNull(reader["PermanentZoneId"]) ? (int?)reader["PermanentZoneId"] : null,
                PermanentSubZoneId = !Convert.IsDBNull(reader["PermanentSubZoneId"]) ? (int?)reader["PermanentSubZoneId"] : null,
                PermanentDistrictId = (int)reader["PermanentDistrictId"],
                PermanentCityId = !Convert.IsDBNull(reader["PermanentCityId"]) ? (int?)reader["PermanentCityId"] : null,
                PermanentAreaId = !Convert.IsDBNull(reader["PermanentAreaId"]) ? (int?)reader["PermanentAreaId"] : null,
                PermanentPincode = (int)reader["PermanentPincode"],

                // Same as Permanent flag
                SameAsPermanentAddress = (bool)reader["SameAsPermanentAddress"],

                // Temporary Address Details
                TemporaryAddress1 = reader["TemporaryAddress1"].ToString(),
                TemporaryAddress2 = reader["TemporaryAddress2"].ToString(),
                TemporaryPostOffice = reader["TemporaryPostOffice"].ToString(),
                TemporaryPoliceStation = reader["TemporaryPoliceStation"].ToString(),
                TemporaryZoneId = !Convert.IsDBNull(reader["TemporaryZoneId"]) ? (int?)reader["TemporaryZoneId"] : null,
                TemporarySubZoneId = !Convert.IsDBNull(reader["TemporarySubZoneId"]) ? (int?)reader["TemporarySubZoneId"] : null,
                TemporaryDistrictId = !Convert.IsDBNull(reader["TemporaryDistrictId"]) ? (int?)reader["TemporaryDistrictId"] : null,
                TemporaryCityId = !Convert.IsDBNull(reader["TemporaryCityId"]) ? (int?)reader["TemporaryCityId"] : null,
                TemporaryAreaId = !Convert.IsDBNull(reader["TemporaryAreaId"]) ? (int?)reader["TemporaryAreaId"] : null,
                TemporaryPincode = !Convert.IsDBNull(reader["TemporaryPincode"]) ? (int?)reader["TemporaryPincode"] : null,
                TemporaryStateId = !Convert.IsDBNull(reader["TemporaryStateId"]) ? (int?)reader["TemporaryStateId"] : null,
                TemporaryCountryId = !Convert.IsDBNull(reader["TemporaryCountryId"]) ? (int?)reader["TemporaryCountryId"] : null,
                DesignationName = reader["DesignationName"].ToString(),
                PermanentDistrict = reader["PermanentDistrict"].ToString(),
                TemporaryDistrict = reader["TemporaryDistrict"].ToString(),
                SiteName = reader["SiteName"].ToString(),
                PermanentCountryId = (int)reader["PermanentCountryId"],
                PermanentStateId = (int)reader["PermanentStateId"],
                PermanentLandmark = reader["PermanentLandmark"].ToString(),
                TemporaryLandmark = reader["TemporaryLandmark"].ToString(),

            };
        }

        /// <summary>
        /// Maps rows of udspEmployeeTemporaryListSelect using a narrower column set than
        /// MapToValueEmployee. It skips EmergencyContactNo, the confirmation, active and status
        /// dates, StatusReason, nominee, religion, qualifications, UANDate, landmarks, sub-zone
        /// names, CompanyName, and every date string except DateOfBirthString. Those properties
        /// stay unset on the DTOs this mapper returns.
        /// </summary>
        private EmployeeDto MapToTemporaryList(SqlDataReader reader)
        {
            // HusbandName, MaritalStatus and the four leave counts are still read here. Adding
            // columns to the procedure is harmless, but removing any column referenced below makes
            // the indexer throw and fails the entire list.
            return new EmployeeDto
            {
                EmployeeId = (int)reader["EmployeeId"],
                EmployeeCode = reader["EmployeeCode"].ToString(),
                FirstName = reader["FirstName"].ToString(),
                MiddleName = reader["MiddleName"].ToString(),
                LastName = reader["LastName"].ToString(),
                SiteId = !Convert.IsDBNull(reader["SiteId"]) ? (int?)reader["SiteId"] : null,
                EmployeeStatus = reader["EmployeeStatus"].ToString(),
                DesignationId = (int)reader["DesignationId"],
                Gender = reader["Gender"].ToString(),
                MaritalStatus = reader["MaritalStatus"].ToString(),
                DateOfBirth = (DateTime)reader["DateOfBirth"],
                ContactNo = reader["ContactNo"].ToString(),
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
                EsiStartDate = !Convert.IsDBNull(reader["EsiStartDate"]) ? (DateTime?)reader["EsiStartDate"] : null,
                EpfStartDate = !Convert.IsDBNull(reader["EpfStartDate"]) ? (DateTime?)reader["EpfStartDate"] : null,

                ShoeSize = reader["ShoeSize"].ToString(),
                ShirtSize = reader["ShirtSize"].ToString(),
                PantSize = reader["PantSize"].ToString(),
                PaidLeave = !Convert.IsDBNull(reader["PaidLeave"]) ? (int?)reader["PaidLeave"] : null,
                CasualLeave = !Convert.IsDBNull(reader["CasualLeave"]) ? (int?)reader["CasualLeave"] : null,
                SickLeave = !Convert.IsDBNull(reader["SickLeave"]) ? (int?)reader["SickLeave"] : null,
                FestivalLeave = !Convert.IsDBNull(reader["FestivalLeave"]) ? (int?)reader["FestivalLeave"] : null,

                DateOfJoining = !Convert.IsDBNull(reader["DateOfJoining"]) ? (DateTime?)reader["DateOfJoining"] : null,
                CompanyId = !Convert.IsDBNull(reader["CompanyId"]) ? (int?)reader["CompanyId"] : null,
                EmployeeType = reader["EmployeeType"].ToString(),

                EmployeeCategoryId = (int)reader["EmployeeCategoryId"],
                DepartmentId = (int)reader["DepartmentId"],
                NatureOfWorkId = (int)reader["NatureOfWorkId"],

                EmployeeCategoryName = reader["EmployeeCategoryName"].ToString(),
                DepartmentName = reader["DepartmentName"].ToString(),
                NatureOfWork = reader["NatureOfWork"].ToString(),


                // Permanent Address Details
                AddressId = (int)reader["AddressId"],
                PermanentAddress1 = reader["PermanentAddress1"].ToString(),
                PermanentAddress2 = reader["PermanentAddress2"].ToString(),
                PermanentPostOffice = reader["PermanentPostOffice"].ToString(),
                PermanentPoliceStation = reader["PermanentPoliceStation"].ToString(),
                PermanentZoneId = !Convert.IsDBNull(reader["PermanentZoneId"]) ? (int?)reader["PermanentZoneId"] : null,
                PermanentSubZoneId = !Convert.IsDBNull(reader["PermanentSubZoneId"]) ? (int?)reader["PermanentSubZoneId"] : null,
                PermanentDistrictId = (int)reader["PermanentDistrictId"],
                PermanentCityId = !Convert.IsDBNull(reader["PermanentCityId"]) ? (int?)reader["PermanentCityId"] : null,
                PermanentAreaId = !Convert.IsDBNull(reader["PermanentAreaId"]) ? (int?)reader["PermanentAreaId"] : null,
                PermanentPincode = (int)reader["PermanentPincode"],

                // Same as Permanent flag
                SameAsPermanentAddress = (bool)reader["SameAsPermanentAddress"],

                // Temporary Address Details
                TemporaryAddress1 = reader["TemporaryAddress1"].ToString(),
                TemporaryAddress2 = reader["TemporaryAddress2"].ToString(),
                TemporaryPostOffice = reader["TemporaryPostOffice"].ToString(),
                TemporaryPoliceStation = reader["TemporaryPoliceStation"].ToString(),
                TemporaryZoneId = !Convert.IsDBNull(reader["TemporaryZoneId"]) ? (int?)reader["TemporaryZoneId"] : null,
                TemporarySubZoneId = !Convert.IsDBNull(reader["TemporarySubZoneId"]) ? (int?)reader["TemporarySubZoneId"] : null,
                TemporaryDistrictId = !Convert.IsDBNull(reader["TemporaryDistrictId"]) ? (int?)reader["TemporaryDistrictId"] : null,
                TemporaryCityId = !Convert.IsDBNull(reader["TemporaryCityId"]) ? (int?)reader["TemporaryCityId"] : null,
                TemporaryAreaId = !Convert.IsDBNull(reader["TemporaryAreaId"]) ? (int?)reader["TemporaryAreaId"] : null,
                TemporaryPincode = !Convert.IsDBNull(reader["TemporaryPincode"]) ? (int?)reader["TemporaryPincode"] : null,
                TemporaryStateId = !Convert.IsDBNull(reader["TemporaryStateId"]) ? (int?)reader["TemporaryStateId"] : null,
                TemporaryCountryId = !Convert.IsDBNull(reader["TemporaryCountryId"]) ? (int?)reader["TemporaryCountryId"] : null,
                DesignationName = reader["DesignationName"].ToString(),
                PermanentDistrict = reader["PermanentDistrict"].ToString(),
                TemporaryDistrict = reader["TemporaryDistrict"].ToString(),
                SiteName = reader["SiteName"].ToString(),
                PermanentCountryId = (int)reader["PermanentCountryId"],
                PermanentStateId = (int)reader["PermanentStateId"],

                PermanentZone = reader["PermanentZone"].ToString(),
                TemporaryZone = reader["TemporaryZone"].ToString(),
                PermanentCityName = reader["PermanentCityName"].ToString(),
                TemporaryCityName = reader["TemporaryCityName"].ToString(),
                PermanentArea = reader["PermanentArea"].ToString(),
                TemporaryArea = reader["TemporaryArea"].ToString(),
                DateOfBirthString = reader["DateOfBirthString"].ToString(),

                PermanentCountry = reader["PermanentCountry"].ToString(),
                TemporaryCountry = reader["TemporaryCountry"].ToString(),
                PermanentStateName = reader["PermanentStateName"].ToString(),
                TemporaryStateName = reader["TemporaryStateName"].ToString(),
                EmployeeName = reader["EmployeeName"].ToString(),

            };
        }

        /// <summary>
        /// Creates an employee and its address in one call to udspEmployeeInsert. No EmployeeId or
        /// AddressId is sent, so those are left to the procedure. Nothing is read back, so the
        /// method returns no new id. Exceptions from the insert, such as constraint violations,
        /// propagate unchanged.
        /// </summary>
        public async Task InsertEmployee(EmployeeDto objEmployee)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspEmployeeInsert", sql))
                {
                    // Parameters are bound by name, so their order here need not match the
                    // procedure's declaration. Each name must match a procedure parameter, and any
                    // procedure parameter without a default must be supplied here.
                    cmd.CommandType = CommandType.StoredProcedure;
                    // Employee Basic Details
                    cmd.Parameters.Add(new SqlParameter("@EmployeeCode", objEmployee.EmployeeCode));
                    cmd.Parameters.Add(new SqlParameter("@FirstName", objEmployee.FirstName));
                    cmd.Parameters.Add(new SqlParameter("@MiddleName", objEmployee.MiddleName));
                    cmd.Parameters.Add(new SqlParameter("@LastName", objEmployee.LastName));
                    cmd.Parameters.Add(new SqlParameter("@EmployeeStatus", objEmployee.EmployeeStatus));
                    cmd.Parameters.Add(new SqlParameter("@DesignationId", objEmployee.DesignationId));
                    cmd.Parameters.Add(new SqlParameter("@Gender", objEmployee.Gender));
                    cmd.Parameters.Add(new SqlParameter("@MaritalStatus", objEmployee.MaritalStatus));
                    cmd.Parameters.Add(new SqlParameter("@DateOfBirth", objEmployee.DateOfBirth));
                    cmd.Parameters.Add(new SqlParameter("@ContactNo", objEmployee.ContactNo));
                    cmd.Parameters.Add(new SqlParameter("@EmergencyContactNo", objEmployee.EmergencyContactNo));
                    cmd.Parameters.Add(new SqlParameter("@EmailId", objEmployee.EmailId));
                    // The mappers read this column back by unboxing to long, so the value written
                    // here round-trips only if the column comes back as Int64.
                    cmd.Parameters.Add(new SqlParameter("@AadharNo", objEmployee.AadharNo));
                    cmd.Parameters.Add(new SqlParameter("@PanNo", objEmployee.PanNo));
                    cmd.Parameters.Add(new SqlParameter("@FatherName", objEmployee.FatherName));
                    cmd.Parameters.Add(new SqlParameter("@MotherName", objEmployee.MotherName));
                    cmd.Parameters.Add(new SqlParameter("@HusbandName", objEmployee.HusbandName));

                    cmd.Parameters.Add(new SqlParameter("@UniversalAccountNumber", objEmployee.UniversalAccountNumber));
                    cmd.Parameters.Add(new SqlParameter("@BankAccountNumber", objEmployee.BankAccountNumber));
                    cmd.Parameters.Add(new SqlParameter("@BankName", objEmployee.BankName));
                    cmd.Parameters.Add(new SqlParameter("@BankIfscCode", objEmployee.BankIfscCode));
                    cmd.Parameters.Add(new SqlParameter("@BranchCode", objEmployee.BranchCode));

                    cmd.Parameters.Add(new SqlParameter("@EsiNumber", objEmployee.EsiNumber));
                    cmd.Parameters.Add(new SqlParameter("@EpfNumber", objEmployee.EpfNumber));
                    cmd.Parameters.Add(new SqlParameter("@EsiStartDate", objEmployee.EsiStartDate));
                    cmd.Parameters.Add(new SqlParameter("@EpfStartDate", objEmployee.EpfStartDate));

                    cmd.Parameters.Add(new SqlParameter("@ShoeSize", objEmployee.ShoeSize));
                    cmd.Parameters.Add(new SqlParameter("@ShirtSize", objEmployee.ShirtSize));
                    cmd.Parameters.Add(new SqlParameter("@PantSize", objEmployee.PantSize));
                    // The mappers treat the leave counts as nullable ints. When empty they box to
                    // null, and the loop below turns those nulls into DBNull before execution.
                    cmd.Parameters.Add(new SqlParameter("@PaidLeave", objEmployee.PaidLeave));
                    cmd.Parameters.Add(new SqlParameter("@CasualLeave", objEmployee.CasualLeave));
                    cmd.Parameters.Add(new SqlParameter("@SickLeave", objEmployee.SickLeave));
                    cmd.Parameters.Add(new SqlParameter("@FestivalLeave", objEmployee.FestivalLeave));

                    cmd.Parameters.Add(new SqlParameter("@DateOfJoining", objEmployee.DateOfJoining));
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", objEmployee.CompanyId));
                    cmd.Parameters.Add(new SqlParameter("@EmployeeType", objEmployee.EmployeeType));
                    cmd.Parameters.Add(new SqlParameter("@DateOfConfirmation", objEmployee.DateOfConfirmation));
                    cmd.Parameters.Add(new SqlParameter("@ActiveDate", objEmployee.ActiveDate));
                    cmd.Parameters.Add(new SqlParameter("@StatusDate", objEmployee.StatusDate));
                    cmd.Parameters.Add(new SqlParameter("@StatusReason", objEmployee.StatusReason));

                    cmd.Parameters.Add(new SqlParameter("@NomineeName", objEmployee.NomineeName));
                    cmd.Parameters.Add(new SqlParameter("@Religion", objEmployee.Religion));

                    cmd.Parameters.Add(new SqlParameter("@EducationalQualification", objEmployee.EducationalQualification));
                    cmd.Parameters.Add(new SqlParameter("@TechnicalQualification", objEmployee.TechnicalQualification));

                    cmd.Parameters.Add(new SqlParameter("@UANDate", objEmployee.UANDate));
                    cmd.Parameters.Add(new SqlParameter("@SiteId", objEmployee.SiteId));
                    cmd.Parameters.Add(new SqlParameter("@EmployeeCategoryId", objEmployee.EmployeeCategoryId));
                    cmd.Parameters.Add(new SqlParameter("@DepartmentId", objEmployee.DepartmentId));
                    cmd.Parameters.Add(new SqlParameter("@NatureOfWorkId", objEmployee.NatureOfWorkId));
                    // UserId is taken from the DTO; this class reads no request context, so the
                    // caller must set it before calling.
                    cmd.Parameters.Add(new SqlParameter("@UserId", objEmployee.UserId));
                    // Employee Address Details
                    cmd.Parameters.Add(new SqlParameter("@PermanentAddress1", objEmployee.PermanentAddress1));
                    cmd.Parameters.Add(new SqlParameter("@PermanentAddress2", objEmployee.PermanentAddress2));
                    cmd.Parameters.Add(new SqlParameter("@PermanentPostOffice", objEmployee.PermanentPostOffice));
                    cmd.Parameters.Add(new SqlParameter("@PermanentPoliceStation", objEmployee.PermanentPoliceStation));
                    cmd.Parameters.Add(new SqlParameter("@PermanentZoneId", objEmployee.PermanentZoneId));
                    cmd.Parameters.Add(new SqlParameter("@PermanentSubZoneId", objEmployee.PermanentSubZoneId));
                    cmd.Parameters.Add(new SqlParameter("@PermanentDistrictId", objEmployee.PermanentDistrictId));
                    cmd.Parameters.Add(new SqlParameter("@PermanentCityId", objEmployee.PermanentCityId));
                    cmd.Parameters.Add(new SqlParameter("@PermanentAreaId", objEmployee.PermanentAreaId));
                    // The detail mappers read PermanentPincode and PermanentDistrictId back by
                    // unboxing to int. A NULL stored for either therefore makes later GetEmployee
                    // and GetEmployeeDetails calls for this employee throw, whereas MapToValue
                    // reads the pincode with ToString.
                    cmd.Parameters.Add(new SqlParameter("@PermanentPincode", objEmployee.PermanentPincode));

                    // The flag and every temporary address field are sent exactly as given; this
                    // method does not derive either one from the other.
                    cmd.Parameters.Add(new SqlParameter("@SameAsPermanentAddress", objEmployee.SameAsPermanentAddress));
                    cmd.Parameters.Add(new SqlParameter("@TemporaryAddress1", objEmployee.TemporaryAddress1));
                    cmd.Parameters.Add(new SqlParameter("@TemporaryAddress2", objEmployee.TemporaryAddress2));
                    cmd.Parameters.Add(new SqlParameter("@TemporaryPostOffice", objEmployee.TemporaryPostOffice));
                    cmd.Parameters.Add(new SqlParameter("@TemporaryPoliceStation", objEmployee.TemporaryPoliceStation));
                    cmd.Parameters.Add(new SqlParameter("@TemporaryZoneId", objEmployee.TemporaryZoneId));
                    cmd.Parameters.Add(new SqlParameter("@TemporarySubZoneId", objEmployee.TemporarySubZoneId));
                    cmd.Parameters.Add(new SqlParameter("@TemporaryDistrictId", objEmployee.TemporaryDistrictId));
                    cmd.Parameters.Add(new SqlParameter("@TemporaryCityId", objEmployee.TemporaryCityId));
                    cmd.Parameters.Add(new SqlParameter("@TemporaryAreaId", objEmployee.TemporaryAreaId));
                    // TemporaryPincode and the other temporary ids may be null. They become DBNull
                    // in the loop below, matching the nullable reads in the mappers.
                    cmd.Parameters.Add(new SqlParameter("@TemporaryPincode", objEmployee.TemporaryPincode));

                    cmd.Parameters.Add(new SqlParameter("@PermanentLandmark", objEmployee.PermanentLandmark));
                    cmd.Parameters.Add(new SqlParameter("@TemporaryLandmark", objEmployee.TemporaryLandmark));
                    // SqlClient treats a parameter whose Value is null as not supplied, so the
                    // procedure would fall back to its default or fail with a missing-argument
                    // error. Setting DBNull.Value instead sends an explicit SQL NULL. Null strings
                    // and empty nullable values both box to null, so this single pass catches
                    // both.
                    foreach (SqlParameter p in cmd.Parameters)
                    {
                        if (p.Value == null) p.Value = DBNull.Value;
                    }
                    // The connection opens only after every parameter is built, so it stays open
                    // just for the single ExecuteNonQueryAsync.
                    await sql.OpenAsync();
                    // The affected-row count is not used; success means only that no exception was
                    // raised.
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Overwrites an employee and its address through udspEmployeeUpdate, sending every DTO
        /// field, not just changed ones. Any property the caller leaves null is sent as SQL NULL by
        /// the loop below, so a partially filled DTO sends NULL for each missing field.
        /// </summary>
        public async Task UpdateEmployee(EmployeeDto objEmployee)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspEmployeeUpdate", sql))
                {
                    // The list mirrors InsertEmployee, plus @EmployeeId at the start and
                    // @AddressId before the permanent address, which identify the rows to change.
                    // Both values can come from a DTO returned by GetEmployeeDetails, whose mapper
                    // fills EmployeeId and AddressId.
                    cmd.CommandType = CommandType.StoredProcedure;

                    // Employee Basic Details
                    cmd.Parameters.Add(new SqlParameter("@EmployeeId", objEmployee.EmployeeId));
                    cmd.Parameters.Add(new SqlParameter("@EmployeeCode", objEmployee.EmployeeCode));
                    cmd.Parameters.Add(new SqlParameter("@FirstName", objEmployee.FirstName));
                    cmd.Parameters.Add(new SqlParameter("@MiddleName", objEmployee.MiddleName));
                    cmd.Parameters.Add(new SqlParameter("@LastName", objEmployee.LastName));
                    cmd.Parameters.Add(new SqlParameter("@EmployeeStatus", objEmployee.EmployeeStatus));
                    cmd.Parameters.Add(new SqlParameter("@DesignationId", objEmployee.DesignationId));
                    cmd.Parameters.Add(new SqlParameter("@Gender", objEmployee.Gender));
                    cmd.Parameters.Add(new SqlParameter("@MaritalStatus", objEmployee.MaritalStatus));
                    cmd.Parameters.Add(new SqlParameter("@DateOfBirth", objEmployee.DateOfBirth));
                    cmd.Parameters.Add(new SqlParameter("@ContactNo", objEmployee.ContactNo));
                    cmd.Parameters.Add(new SqlParameter("@EmergencyContactNo", objEmployee.EmergencyContactNo));
                    cmd.Parameters.Add(new SqlParameter("@EmailId", objEmployee.EmailId));
                    cmd.Parameters.Add(new SqlParameter("@AadharNo", objEmployee.AadharNo));
                    cmd.Parameters.Add(new SqlParameter("@PanNo", objEmployee.PanNo));
                    cmd.Parameters.Add(new SqlParameter("@FatherName", objEmployee.FatherName));
                    cmd.Parameters.Add(new SqlParameter("@MotherName", objEmployee.MotherName));
                    cmd.Parameters.Add(new SqlParameter("@HusbandName", objEmployee.HusbandName));

                    cmd.Parameters.Add(new SqlParameter("@UniversalAccountNumber", objEmployee.UniversalAccountNumber));
                    cmd.Parameters.Add(new SqlParameter("@BankAccountNumber", objEmployee.BankAccountNumber));
                    cmd.Parameters.Add(new SqlParameter("@BankName", objEmployee.BankName));
                    cmd.Parameters.Add(new SqlParameter("@BankIfscCode", objEmployee.BankIfscCode));
                    cmd.Parameters.Add(new SqlParameter("@BranchCode", objEmployee.BranchCode));

                    cmd.Parameters.Add(new SqlParameter("@EsiNumber", objEmployee.EsiNumber));
                    cmd.Parameters.Add(new SqlParameter("@EpfNumber", objEmployee.EpfNumber));
                    cmd.Parameters.Add(new SqlParameter("@EsiStartDate", objEmployee.EsiStartDate));
                    cmd.Parameters.Add(new SqlParameter("@EpfStartDate", objEmployee.EpfStartDate));

                    cmd.Parameters.Add(new SqlParameter("@ShoeSize", objEmployee.ShoeSize));
                    cmd.Parameters.Add(new SqlParameter("@ShirtSize", objEmployee.ShirtSize));
                    cmd.Parameters.Add(new SqlParameter("@PantSize", objEmployee.PantSize));

                    cmd.Parameters.Add(new SqlParameter("@PaidLeave", objEmployee.PaidLeave));
                    cmd.Parameters.Add(new SqlParameter("@CasualLeave", objEmployee.CasualLeave));
                    cmd.Parameters.Add(new SqlParameter("@SickLeave", objEmployee.SickLeave));
                    cmd.Parameters.Add(new SqlParameter("@FestivalLeave", objEmployee.FestivalLeave));

                    cmd.Parameters.Add(new SqlParameter("@DateOfJoining", objEmployee.DateOfJoining));
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", objEmployee.CompanyId));
                    cmd.Parameters.Add(new SqlParameter("@EmployeeType", objEmployee.EmployeeType));
                    cmd.Parameters.Add(new SqlParameter("@DateOfConfirmation", objEmployee.DateOfConfirmation));
                    cmd.Parameters.Add(new SqlParameter("@ActiveDate", objEmployee.ActiveDate));
                    cmd.Parameters.Add(new SqlParameter("@StatusDate", objEmployee.StatusDate));
                    cmd.Parameters.Add(new SqlParameter("@StatusReason", objEmployee.StatusReason));

                    cmd.Parameters.Add(new SqlParameter("@NomineeName", objEmployee.NomineeName));
                    cmd.Parameters.Add(new SqlParameter("@Religion", objEmployee.Religion));

                    cmd.Parameters.Add(new SqlParameter("@EducationalQualification", objEmployee.EducationalQualification));
                    cmd.Parameters.Add(new SqlParameter("@TechnicalQualification", objEmployee.TechnicalQualification));

                    cmd.Parameters.Add(new SqlParameter("@UANDate", objEmployee.UANDate));
                    cmd.Parameters.Add(new SqlParameter("@SiteId", objEmployee.SiteId));
                    cmd.Parameters.Add(new SqlParameter("@EmployeeCategoryId", objEmployee.EmployeeCategoryId));
                    cmd.Parameters.Add(new SqlParameter("@DepartmentId", objEmployee.DepartmentId));
                    cmd.Parameters.Add(new SqlParameter("@NatureOfWorkId", objEmployee.NatureOfWorkId));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objEmployee.UserId));

                    // Employee Address Details
                    cmd.Parameters.Add(new SqlParameter("@AddressId", objEmployee.AddressId));
                    cmd.Parameters.Add(new SqlParameter("@PermanentAddress1", objEmployee.PermanentAddress1));
                    cmd.Parameters.Add(new SqlParameter("@PermanentAddress2", objEmployee.PermanentAddress2));
                    cmd.Parameters.Add(new SqlParameter("@PermanentPostOffice", objEmployee.PermanentPostOffice));
                    cmd.Parameters.Add(new SqlParameter("@PermanentPoliceStation", objEmployee.PermanentPoliceStation));
                    cmd.Parameters.Add(new SqlParameter("@PermanentZoneId", objEmployee.PermanentZoneId));
                    cmd.Parameters.Add(new SqlParameter("@PermanentSubZoneId", objEmployee.PermanentSubZoneId));
                    cmd.Parameters.Add(new SqlParameter("@PermanentDistrictId", objEmployee.PermanentDistrictId));
                    cmd.Parameters.Add(new SqlParameter("@PermanentCityId", objEmployee.PermanentCityId));
                    cmd.Parameters.Add(new SqlParameter("@PermanentAreaId", objEmployee.PermanentAreaId));
                    cmd.Parameters.Add(new SqlParameter("@PermanentPincode", objEmployee.PermanentPincode));

                    cmd.Parameters.Add(new SqlParameter("@SameAsPermanentAddress", objEmployee.SameAsPermanentAddress));
                    cmd.Parameters.Add(new SqlParameter("@TemporaryAddress1", objEmployee.TemporaryAddress1));
                    cmd.Parameters.Add(new SqlParameter("@TemporaryAddress2", objEmployee.TemporaryAddress2));
                    cmd.Parameters.Add(new SqlParameter("@TemporaryPostOffice", objEmployee.TemporaryPostOffice));
                    cmd.Parameters.Add(new SqlParameter("@TemporaryPoliceStation", objEmployee.TemporaryPoliceStation));
                    cmd.Parameters.Add(new SqlParameter("@TemporaryZoneId", objEmployee.TemporaryZoneId));
                    cmd.Parameters.Add(new SqlParameter("@TemporarySubZoneId", objEmployee.TemporarySubZoneId));
                    cmd.Parameters.Add(new SqlParameter("@TemporaryDistrictId", objEmployee.TemporaryDistrictId));
                    cmd.Parameters.Add(new SqlParameter("@TemporaryCityId", objEmployee.TemporaryCityId));
                    cmd.Parameters.Add(new SqlParameter("@TemporaryAreaId", objEmployee.TemporaryAreaId));
                    cmd.Parameters.Add(new SqlParameter("@TemporaryPincode", objEmployee.TemporaryPincode));

                    cmd.Parameters.Add(new SqlParameter("@PermanentLandmark", objEmployee.PermanentLandmark));
                    cmd.Parameters.Add(new SqlParameter("@TemporaryLandmark", objEmployee.TemporaryLandmark));
                    // Same null-to-DBNull pass as in InsertEmployee. It must run after the last
                    // Add so that every parameter is covered, including the nullable ids and
                    // dates.
                    foreach (SqlParameter p in cmd.Parameters)
                    {
                        if (p.Value == null) p.Value = DBNull.Value;
                    }

                    await sql.OpenAsync();
                    // As with the insert, the row count is ignored, so an EmployeeId that matches
                    // nothing completes without error unless the procedure itself raises one.
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Deletes through udspEmployeeDelete, passing both the employee id and the address id. The
        /// caller can take AddressId from a DTO returned by GetEmployeeDetails or GetEmployee.
        /// Neither value is checked here, the row count is not read, and exceptions propagate.
        /// </summary>
        public async Task DeleteEmployee(int employeeId, int addressId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspEmployeeDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@EmployeeId", employeeId));
                    cmd.Parameters.Add(new SqlParameter("@AddressId", addressId));
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Fills an employee dropdown from udspDatabankEmployeeDdlSelect, filtered by company and
        /// designation, mapping each row with MapValueForDdl. GetAllocatedEmployeeForDdl uses the
        /// same mapper, so both procedures must return the same six columns with compatible types.
        /// </summary>
        public async Task<List<EmployeeDropdownModel>> GetDatabankEmployeeForDdl(int companyId, int designationId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspDatabankEmployeeDdlSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));
                    cmd.Parameters.Add(new SqlParameter("@DesignationId", designationId));
                    List<EmployeeDropdownModel> response = new List<EmployeeDropdownModel>();
                    await sql.OpenAsync();

                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            response.Add(MapValueForDdl(reader));
                        }
                    }

                    return response;
                }
            }
        }

        /// <summary>
        /// Builds the dropdown model shared by two procedures. PayType is cast straight to string
        /// rather than read with ToString like the fields around it. A NULL PayType therefore
        /// throws InvalidCastException, because DBNull is not a string, while a NULL Gender or
        /// DesignationName becomes an empty string.
        /// </summary>
        private EmployeeDropdownModel MapValueForDdl(SqlDataReader reader)
        {
            EmployeeDropdownModel objEmployee = new EmployeeDropdownModel()
            {
                EmployeeId = (int)reader["EmployeeId"],
                EmployeeName = reader["EmployeeName"].ToString(),
                PayType = (string) (reader["PayType"]),
                Gender = reader["Gender"].ToString(),
                DesignationId = (int)reader["DesignationId"],
                DesignationName = reader["DesignationName"].ToString(),
            };
            return objEmployee;
        }

        /// <summary>
        /// Lists employees allocated to a work order for a given company, designation and
        /// attendance month, for a dropdown. Month and year are sent as separate ints for the
        /// procedure to interpret. Nothing here checks their range, so a month of 0 or 13 reaches
        /// the procedure unchanged.
        /// </summary>
        public async Task<List<EmployeeDropdownModel>> GetAllocatedEmployeeForDdl(int workOrderId, int companyId, int designationId, int attendanceMonth, int attendanceYear)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspAllocatedEmployeeDdlSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", workOrderId));
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));
                    cmd.Parameters.Add(new SqlParameter("@DesignationId", designationId));
                    cmd.Parameters.Add(new SqlParameter("@AttendanceMonth", attendanceMonth));
                    cmd.Parameters.Add(new SqlParameter("@AttendanceYear", attendanceYear));
                    List<EmployeeDropdownModel> response = new List<EmployeeDropdownModel>();
                    await sql.OpenAsync();

                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            // Reuses MapValueForDdl, so this procedure's result must supply a
                            // non-NULL string PayType and the other five columns, just like
                            // udspDatabankEmployeeDdlSelect.
                            response.Add(MapValueForDdl(reader));
                        }
                    }

                    return response;
                }
            }
        }

        public async Task<List<WorkOrderWiseActiveEmployeeDropdownModel>> GetWorkOrderWiseActiveEmployeeDdl(int workOrderId, int month, int year)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspWorkOrderWiseActiveEmployeeDdlSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", workOrderId));
                    cmd.Parameters.Add(new SqlParameter("@Month", month));
                    cmd.Parameters.Add(new SqlParameter("@Year", year));
                    List<WorkOrderWiseActiveEmployeeDropdownModel> response = new List<WorkOrderWiseActiveEmployeeDropdownModel>();
                    await sql.OpenAsync();

                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            response.Add(MapValueForDdlWorkOrder(reader));
                        }
                    }

                    return response;
                }
            }
        }

        /// <summary>
        /// Reads only EmployeeId and EmployeeName. Extra columns in the result are ignored, but a
        /// NULL EmployeeId throws on the int unbox.
        /// </summary>
        private WorkOrderWiseActiveEmployeeDropdownModel MapValueForDdlWorkOrder(SqlDataReader reader)
        {
            WorkOrderWiseActiveEmployeeDropdownModel objEmployee = new WorkOrderWiseActiveEmployeeDropdownModel()
            {
                EmployeeId = (int)reader["EmployeeId"],
                EmployeeName = reader["EmployeeName"].ToString(),
              
            };
            return objEmployee;
        }

        /// <summary>
        /// Runs udspTemporaryEmployeeUpdate with only the employee id and company id from the
        /// model; the procedure decides what changes for that employee. The row count is discarded
        /// and exceptions propagate.
        /// </summary>
        public async Task UpdateTemporaryEmployee(TemporaryEmployeeStatusUpdateModel objTempStatus)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspTemporaryEmployeeUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    // Only these two model properties are sent. Neither is passed through the
                    // DBNull replacement used in InsertEmployee, so both must hold values.
                    cmd.Parameters.Add(new SqlParameter("@EmployeeId", objTempStatus.EmployeeId));
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", objTempStatus.CompanyId));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Returns per-employee attendance totals for the employees allocated to a work order on
        /// one date, mapped by MapValueForMusterRollEmployee. attendanceDate is sent as a full
        /// DateTime, so any time component goes with it to the procedure.
        /// </summary>
        public async Task<List<MusterRollEmployeeModel>> GetAllocatedEmployeeForDdlForMusterRoll(int workOrderId, DateTime attendanceDate)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspAllocatedEmployeeDdlSelectForMusterRoll", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", workOrderId));
                    cmd.Parameters.Add(new SqlParameter("@AttendanceDate", attendanceDate));
                    List<MusterRollEmployeeModel> response = new List<MusterRollEmployeeModel>();
                    await sql.OpenAsync();

                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            response.Add(MapValueForMusterRollEmployee(reader));
                        }
                    }

                    return response;
                }
            }
        }

        public async Task<List<EmployeeDropdownModelCompanyWise>> GetEmployeeForDdlCompanyWise(int companyId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspEmployeeDdlSelectCompanyWise", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));
                    List<EmployeeDropdownModelCompanyWise> response = new List<EmployeeDropdownModelCompanyWise>();
                    await sql.OpenAsync();

                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            response.Add(MapValueForDdlWorkOrderCompanyWise(reader));
                        }
                    }

                    return response;
                }
            }
        }


        /// <summary>
        /// Reads EmployeeName and EmpName as well as EmpCode, all through ToString, so the
        /// procedure must return all six columns. NULLs in the text columns become empty strings,
        /// while EmployeeId must be a non-NULL int.
        /// </summary>
        private EmployeeDropdownModelCompanyWise MapValueForDdlWorkOrderCompanyWise(SqlDataReader reader)
        {
            EmployeeDropdownModelCompanyWise objEmployee = new EmployeeDropdownModelCompanyWise()
            {
                EmployeeId = (int)reader["EmployeeId"],
                EmployeeName = reader["EmployeeName"].ToString(),
                EmailId = reader["EmailId"].ToString(),
                ContactNo = reader["ContactNo"].ToString(),
                EmpCode = reader["EmpCode"].ToString(),
                EmpName = reader["EmpName"].ToString(),
            };
            return objEmployee;
        }

        /// <summary>
        /// All seven attendance figures are unboxed as decimal, so each column must be non-NULL and
        /// come back as SQL decimal or numeric. A column returned as int, such as a SUM over an int
        /// column giving 3, would throw InvalidCastException even though 3 fits in a decimal,
        /// because unboxing does not convert.
        /// </summary>
        private MusterRollEmployeeModel MapValueForMusterRollEmployee(SqlDataReader reader)
        {
            MusterRollEmployeeModel objEmployee = new MusterRollEmployeeModel()
            {
                EmployeeId = (int)reader["EmployeeId"],
                EmployeeName = reader["EmployeeName"].ToString(),
                Present = (decimal)(reader["Present"]),
                Absent = (decimal)(reader["Absent"]),
                Leave = (decimal)(reader["Leave"]),
                Holiday = (decimal)(reader["Holiday"]),
                WeeklyOff = (decimal)(reader["WeeklyOff"]),
                OTHours = (decimal)(reader["OTHours"]),
                AttendedDaysOnHoliday = (decimal)(reader["AttendedDaysOnHoliday"]),

            };
            return objEmployee;
        }


        public async Task<List<AllocatedEmployeeDDlModelForEmployeeAttendance>> GetAllocatedEmployeeDdlForEmployeeAttendance(int workOrderId, int attendanceMonth, int attendanceYear, string attendanceType)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspAllocatedEmployeeDdlSelectForEmployeeAttendance", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", workOrderId));
                    cmd.Parameters.Add(new SqlParameter("@AttendanceMonth", attendanceMonth));
                    cmd.Parameters.Add(new SqlParameter("@AttendanceYear", attendanceYear));
                    cmd.Parameters.Add(new SqlParameter("@AttendanceType", attendanceType));
                    List<AllocatedEmployeeDDlModelForEmployeeAttendance> response = new List<AllocatedEmployeeDDlModelForEmployeeAttendance>();
                    await sql.OpenAsync();

                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            // Each row carries both the employee identity and the aggregated
                            // attendance values, so one result set serves both the dropdown and
                            // its summary figures.
                            response.Add(MapValueForDdlWorkOrderForEmployeeAttendance(reader));
                        }
                    }

                    return response;
                }
            }
        }

        /// <summary>
        /// DaysAttended is read with ToString, while the other five counts are unboxed to decimal.
        /// DaysAttended therefore accepts any column type and NULL, which becomes an empty string.
        /// A NULL or non-decimal value in PaidLeaveTaken, FestivalLeaveAndHolidayTaken,
        /// WeeklyOffDays, OvertimeHours or AttendedDaysOnHoliday throws.
        /// </summary>
        private AllocatedEmployeeDDlModelForEmployeeAttendance MapValueForDdlWorkOrderForEmployeeAttendance(SqlDataReader reader)
        {
            // A decimal DaysAttended of 22.5 arrives as text formatted by the current culture:
            // "22.5" under an invariant-style culture, "22,5" under one that uses a comma
            // separator.
            AllocatedEmployeeDDlModelForEmployeeAttendance objEmployee = new AllocatedEmployeeDDlModelForEmployeeAttendance()
            {
                EmployeeId = (int)reader["EmployeeId"],
                EmployeeName = (reader["EmployeeName"].ToString()),
                PayType = (reader["PayType"].ToString()),
                DaysAttended = (reader["DaysAttended"].ToString()),
                PaidLeaveTaken = (decimal)(reader["PaidLeaveTaken"]),
                FestivalLeaveAndHolidayTaken = (decimal)(reader["FestivalLeaveAndHolidayTaken"]),
                WeeklyOffDays = (decimal)(reader["WeeklyOffDays"]),
                OvertimeHours = (decimal)(reader["OvertimeHours"]),
                AttendedDaysOnHoliday = (decimal)(reader["AttendedDaysOnHoliday"]),
                DesignationName = reader["DesignationName"].ToString(),


            };
            return objEmployee;
        }
    }
}
