/*
 * Bulk-loads an uploaded spreadsheet, already turned into a DataTable, into the
 * ExcelUploadedEmployee table with SqlBulkCopy. BulkInsertExcelData opens a connection and sets
 * the destination table. It then maps each expected source column to the destination column of the
 * same name, or builds the mappings from the table's schema, and copies every row in one call. It
 * either returns true or throws: SQL errors are rethrown as they are, and any other error is
 * rethrown as a plain Exception that keeps only the message.
 */
using TordaVan.Api.Data.Interfaces;
using System.Data.SqlClient;
using Microsoft.Extensions.Configuration;
using System.Data;

namespace TordaVan.Api.Data.Services
{
    public class ExcelUploadRepository : IExcelUploadRepository
    {
        private readonly string _connectionString;
        public ExcelUploadRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }
        /// <summary>
        /// The DataTable must already hold columns with the exact names mapped below. Type
        /// conversion to the destination columns is done by SqlBulkCopy, so a cell that cannot be
        /// converted fails the copy.
        /// </summary>
        public async Task<bool> BulkInsertExcelData(DataTable dt)
        {
            try
            {
                bool isSucees = false;
                using (SqlConnection conn = new SqlConnection(_connectionString))
                {
                    // The default options apply, so the copy does not check constraints, does not
                    // fire triggers and lets the destination assign identity values. No external
                    // transaction is supplied.
                    using (SqlBulkCopy bulkCopy = new SqlBulkCopy(conn))
                    {
                        #region Mapping
                        // The destination is fixed here, which decides which mapping branch runs
                        // below.
                        string tableName = "ExcelUploadedEmployee";
                        bulkCopy.DestinationTableName = tableName;
                        // The connection is opened before mapping because the schema branch below
                        // queries it.
                        await conn.OpenAsync();
                        if (tableName == "ExcelUploadedEmployee")
                        {
                            // Once any mapping is added, only the mapped columns are copied, and
                            // unmapped source columns are ignored. A mapping whose name is missing
                            // from the DataTable or from the table makes WriteToServer throw
                            // InvalidOperationException, so this list and the upload's column
                            // headers must change together.
                            bulkCopy.ColumnMappings.Add("Company", "Company");
                            bulkCopy.ColumnMappings.Add("EmployeeType", "EmployeeType");
                            bulkCopy.ColumnMappings.Add("EmployeeCode", "EmployeeCode");
                            bulkCopy.ColumnMappings.Add("FirstName", "FirstName");
                            bulkCopy.ColumnMappings.Add("MiddleName", "MiddleName");
                            bulkCopy.ColumnMappings.Add("LastName", "LastName");
                            bulkCopy.ColumnMappings.Add("ActiveDate", "ActiveDate");
                            bulkCopy.ColumnMappings.Add("EmployeeStatus", "EmployeeStatus");
                            bulkCopy.ColumnMappings.Add("StatusDate", "StatusDate");
                            bulkCopy.ColumnMappings.Add("StatusReason", "StatusReason");
                            bulkCopy.ColumnMappings.Add("NatureOfWork", "NatureOfWork");
                            bulkCopy.ColumnMappings.Add("Department", "Department");
                            bulkCopy.ColumnMappings.Add("EmployeeCategory", "EmployeeCategory");
                            bulkCopy.ColumnMappings.Add("Designation", "Designation");
                            bulkCopy.ColumnMappings.Add("Religion", "Religion");
                            bulkCopy.ColumnMappings.Add("Gender", "Gender");
                            bulkCopy.ColumnMappings.Add("MaritalStatus", "MaritalStatus");
                            bulkCopy.ColumnMappings.Add("DateOfBirth", "DateOfBirth");
                            bulkCopy.ColumnMappings.Add("ContactNo", "ContactNo");
                            bulkCopy.ColumnMappings.Add("EmailId", "EmailId");
                            bulkCopy.ColumnMappings.Add("AadharNo", "AadharNo");
                            bulkCopy.ColumnMappings.Add("PanNo", "PanNo");
                            bulkCopy.ColumnMappings.Add("FatherName", "FatherName");
                            bulkCopy.ColumnMappings.Add("MotherName", "MotherName");
                            bulkCopy.ColumnMappings.Add("HusbandName", "HusbandName");
                            bulkCopy.ColumnMappings.Add("NomineeName", "NomineeName");
                            bulkCopy.ColumnMappings.Add("EducationalQualification", "EducationalQualification");
                            bulkCopy.ColumnMappings.Add("TechnicalQualification", "TechnicalQualification");
                            bulkCopy.ColumnMappings.Add("UniversalAccountNumber", "UniversalAccountNumber");
                            bulkCopy.ColumnMappings.Add("UanDate", "UanDate");
                            bulkCopy.ColumnMappings.Add("BankAccountNumber", "BankAccountNumber");
                            bulkCopy.ColumnMappings.Add("BankName", "BankName");
                            bulkCopy.ColumnMappings.Add("BankIfscCode", "BankIfscCode");
                            bulkCopy.ColumnMappings.Add("BranchCode", "BranchCode");
                            bulkCopy.ColumnMappings.Add("EsiNumber", "EsiNumber");
                            bulkCopy.ColumnMappings.Add("EpfNumber", "EpfNumber");
                            bulkCopy.ColumnMappings.Add("EsiStartDate", "EsiStartDate");
                            bulkCopy.ColumnMappings.Add("EpfStartDate", "EpfStartDate");
                            bulkCopy.ColumnMappings.Add("ShoeSize", "ShoeSize");
                            bulkCopy.ColumnMappings.Add("ShirtSize", "ShirtSize");
                            bulkCopy.ColumnMappings.Add("PantSize", "PantSize");
                            bulkCopy.ColumnMappings.Add("DateOfJoining", "DateOfJoining");
                            bulkCopy.ColumnMappings.Add("DateOfConfirmation", "DateOfConfirmation");
                            bulkCopy.ColumnMappings.Add("Allocated", "Allocated");

                            // Permanent and temporary address fields map one to one, including
                            // SameAsPermanentAddress. Any copying of permanent values into
                            // temporary fields is left to the database or the producer of the
                            // DataTable.
                            bulkCopy.ColumnMappings.Add("PermanentAddress1", "PermanentAddress1");
                            bulkCopy.ColumnMappings.Add("PermanentAddress2", "PermanentAddress2");
                            bulkCopy.ColumnMappings.Add("PermanentPostOffice", "PermanentPostOffice");
                            bulkCopy.ColumnMappings.Add("PermanentPoliceStation", "PermanentPoliceStation");
                            bulkCopy.ColumnMappings.Add("PermanentCountry", "PermanentCountry");
                            bulkCopy.ColumnMappings.Add("PermanentState", "PermanentState");
                            bulkCopy.ColumnMappings.Add("PermanentZone", "PermanentZone");
                            bulkCopy.ColumnMappings.Add("PermanentDistrict", "PermanentDistrict");
                            bulkCopy.ColumnMappings.Add("PermanentCity", "PermanentCity");
                            bulkCopy.ColumnMappings.Add("PermanentArea", "PermanentArea");
                            bulkCopy.ColumnMappings.Add("PermanentPincode", "PermanentPincode");
                            bulkCopy.ColumnMappings.Add("PermanentLandmark", "PermanentLandmark");
                            bulkCopy.ColumnMappings.Add("SameAsPermanentAddress", "SameAsPermanentAddress");
                            bulkCopy.ColumnMappings.Add("TemporaryAddress1", "TemporaryAddress1");
                            bulkCopy.ColumnMappings.Add("TemporaryAddress2", "TemporaryAddress2");
                            bulkCopy.ColumnMappings.Add("TemporaryPostOffice", "TemporaryPostOffice");
                            bulkCopy.ColumnMappings.Add("TemporaryPoliceStation", "TemporaryPoliceStation");
                            bulkCopy.ColumnMappings.Add("TemporaryCountry", "TemporaryCountry");
                            bulkCopy.ColumnMappings.Add("TemporaryState", "TemporaryState");
                            bulkCopy.ColumnMappings.Add("TemporaryZone", "TemporaryZone");
                            bulkCopy.ColumnMappings.Add("TemporaryDistrict", "TemporaryDistrict");
                            bulkCopy.ColumnMappings.Add("TemporaryCity", "TemporaryCity");
                            bulkCopy.ColumnMappings.Add("TemporaryArea", "TemporaryArea");
                            bulkCopy.ColumnMappings.Add("TemporaryPincode", "TemporaryPincode");
                            bulkCopy.ColumnMappings.Add("TemporaryLandmark", "TemporaryLandmark");

                            // Site and work-order fields are stored as names and numbers, not ids,
                            // so any lookup to ids happens after the insert.
                            bulkCopy.ColumnMappings.Add("SiteName", "SiteName");
                            bulkCopy.ColumnMappings.Add("WorkOrderNo", "WorkOrderNo");
                            bulkCopy.ColumnMappings.Add("TemporaryWorkOrderNo", "TemporaryWorkOrderNo");
                            bulkCopy.ColumnMappings.Add("WorkOrderDate", "WorkOrderDate");

                        }
                        else
                        {
                            // The restriction array is catalog, owner, table and column, so only
                            // tableName is filtered. The result lists that table's columns in
                            // every schema the connection can see.
                            DataTable mtable = conn.GetSchema("Columns", new string[] { null, null, tableName, null });
                            foreach (DataColumn sourceColumn in dt.Columns)
                            {
                                foreach (DataRow row in mtable.Rows)
                                {
                                    string targetColumn = (string)row["COLUMN_NAME"];
                                    // Names are compared ignoring case, and the loop stops at the
                                    // first match. The mapping uses the destination's own
                                    // spelling, and a source column with no match is left out of
                                    // the copy.
                                    if (string.Equals(sourceColumn.ColumnName, targetColumn, StringComparison.OrdinalIgnoreCase))
                                    {
                                        bulkCopy.ColumnMappings.Add(sourceColumn.ColumnName, targetColumn);
                                        break;
                                    }
                                }
                            }
                        }
                        #endregion

                        // This is the synchronous copy, so the awaiting thread blocks until every
                        // row in dt has been sent.
                        bulkCopy.WriteToServer(dt);
                        conn.Close();
                    }
                    // This flag is only reached after WriteToServer returns, so the method returns
                    // true or throws and never returns false.
                    isSucees = true;
                }
                return isSucees;
            }
            catch (SqlException)
            {
                // A bare throw keeps the SqlException's type, number and stack for callers that
                // inspect it.
                throw;
            }
            catch (Exception ex)
            {
                // Every other failure, such as a mapping mismatch or a conversion error, reaches
                // the caller as a base Exception. Only the message survives, and the original type
                // and stack are lost.
                throw new Exception(ex.Message);
            }

        }
    }
}
