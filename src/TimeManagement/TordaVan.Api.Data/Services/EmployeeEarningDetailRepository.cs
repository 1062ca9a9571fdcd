/*
 * Reads and writes employee earning-detail rows in SQL Server only through stored procedures,
 * opening one short-lived connection per call. Each public method builds a SqlConnection from the
 * connection string captured at construction, creates a StoredProcedure command, adds named
 * parameters, opens the connection, and runs either a reader or a non-query. The using blocks
 * dispose the reader, command and connection even when an exception escapes. Read methods pass
 * each row to a private mapper that converts columns by name into a DTO or model. Calls share no
 * state apart from the connection string, so no call order is required.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using Microsoft.Extensions.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    /// <summary>
    /// Repository for earning details, earning calculation, bonus, deduction and other-allowance
    /// data. Each operation maps to exactly one stored procedure call.
    /// </summary>
    public class EmployeeEarningDetailRepository : IEmployeeEarningDetailRepository
    {
        /// <summary>
        /// Connection string read once in the constructor and reused by every method to build a new
        /// SqlConnection per call. No connection is held open between calls.
        /// </summary>
        private readonly string _connectionString;

        /// <summary>
        /// Reads the "DefaultConnection" entry from the configuration's ConnectionStrings section.
        /// A missing entry is not detected here; the failure only surfaces later, when a method
        /// tries to open a connection.
        /// </summary>
        public EmployeeEarningDetailRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// Returns every row that udspEarningDetailsSelect yields for the given earning id, each
        /// converted by MapToList. When the procedure returns no rows, the result is an empty list
        /// rather than null.
        /// </summary>
        public async Task<List<EmployeeEarningDetailDto>> GetAll(int earningId)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (var cmd = new SqlCommand("udspEarningDetailsSelect", sql))
                {
                    // StoredProcedure makes SqlClient treat the command text as a procedure name
                    // and bind parameters by name, so the order in which parameters are added does
                    // not matter.
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@EarningId", earningId));
                    // The list is created before the query runs, which is why a result set with no
                    // rows still returns an empty, non-null list.
                    List<EmployeeEarningDetailDto> response = new List<EmployeeEarningDetailDto>();
                    // The connection is opened only after the command and its parameters are set
                    // up. The command cannot execute on a closed connection.
                    await sql.OpenAsync();
                    // The reader is disposed before the list is returned, so all rows must be
                    // fully materialised inside this block; nothing holds a live reader
                    // afterwards.
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            response.Add(MapToList(reader));
                        }
                    }
                    return response;
                }
            }
        }
        /// <summary>
        /// Builds one full DTO from the reader's current row, looking up columns by name. Any
        /// missing column throws when it is looked up, and a type mismatch throws when it is cast.
        /// </summary>
        private EmployeeEarningDetailDto MapToList(SqlDataReader reader)
        {
            // Columns cast with a plain (int), (decimal) or (bool) cast must be non-NULL, or the
            // cast throws. Columns guarded by Convert.IsDBNull become null on DBNull; for example,
            // a NULL SpecialAllowance becomes null, while 1500.00 becomes 1500.00m. String columns
            // use ToString, so a NULL PartyName, Reason or DeductionReason becomes an empty string
            // instead of null.
            return new EmployeeEarningDetailDto()
            {
                EarningDetailsId = (int)reader["EarningDetailsId"],
                EarningId = (int)reader["EarningId"],
                EarningMonth = (int)reader["EarningMonth"],
                EarningYear = (int)reader["EarningYear"],
                BasicAmount = (decimal)reader["BasicAmount"],
                DaAmount = (decimal)reader["DaAmount"],
                HraAmount = (decimal)reader["HraAmount"],
                SpecialAllowance = Convert.IsDBNull(reader["SpecialAllowance"]) ? null : (decimal?)reader["SpecialAllowance"],
                ConveyanceAmount = Convert.IsDBNull(reader["ConveyanceAmount"]) ? null : (decimal?)reader["ConveyanceAmount"],
                GroomingAllowanceAmount = Convert.IsDBNull(reader["GroomingAllowanceAmount"]) ? null : (decimal?)reader["GroomingAllowanceAmount"],
                WelfareAllowanceAmount = Convert.IsDBNull(reader["WelfareAllowanceAmount"]) ? null : (decimal?)reader["WelfareAllowanceAmount"],
                EducationAllowanceAmount = Convert.IsDBNull(reader["EducationAllowanceAmount"]) ? null : (decimal?)reader["EducationAllowanceAmount"],
                OtherAllowance = Convert.IsDBNull(reader["OtherAllowance"]) ? null : (decimal?)reader["OtherAllowance"],
                OverTimeAmount = Convert.IsDBNull(reader["OverTimeAmount"]) ? null : (decimal?)reader["OverTimeAmount"],
                LeaveEncashment = Convert.IsDBNull(reader["LeaveEncashment"]) ? null : (decimal?)reader["LeaveEncashment"],
                BonusAmount = Convert.IsDBNull(reader["BonusAmount"]) ? null : (decimal?)reader["BonusAmount"],
                TotalEarning = Convert.IsDBNull(reader["TotalEarning"]) ? null : (decimal?)reader["TotalEarning"],
                EsiAmount = Convert.IsDBNull(reader["EsiAmount"]) ? null : (decimal?)reader["EsiAmount"],
                FineAmount = Convert.IsDBNull(reader["FineAmount"]) ? null : (decimal?)reader["FineAmount"],
                IncomeTaxAmount = Convert.IsDBNull(reader["IncomeTaxAmount"]) ? null : (decimal?)reader["IncomeTaxAmount"],
                InstallmentAmount = Convert.IsDBNull(reader["InstallmentAmount"]) ? null : (decimal?)reader["InstallmentAmount"],
                LoanAmount = Convert.IsDBNull(reader["LoanAmount"]) ? null : (decimal?)reader["LoanAmount"],
                ProfessionalTaxAmount = Convert.IsDBNull(reader["ProfessionalTaxAmount"]) ? null : (decimal?)reader["ProfessionalTaxAmount"],
                PfAmount = Convert.IsDBNull(reader["PfAmount"]) ? null : (decimal?)reader["PfAmount"],
                TotalDeduction = Convert.IsDBNull(reader["TotalDeduction"]) ? null : (decimal?)reader["TotalDeduction"],
                NetSalary = Convert.IsDBNull(reader["NetSalary"]) ? null : (decimal?)reader["NetSalary"],
                PartyName = reader["PartyName"].ToString(),
                SiteName = reader["SiteName"].ToString(),
                WorkOrderNo = reader["WorkOrderNo"].ToString(),
                BothEsiPfDeduction = Convert.IsDBNull(reader["BothEsiPfDeduction"]) ? null : (bool?)reader["BothEsiPfDeduction"],
                OnlyEsiDeduction = Convert.IsDBNull(reader["OnlyEsiDeduction"]) ? null : (bool?)reader["OnlyEsiDeduction"],
                NoEsiPfDeduction = Convert.IsDBNull(reader["NoEsiPfDeduction"]) ? null : (bool?)reader["NoEsiPfDeduction"],
                Reason = reader["Reason"].ToString(),
                OtherAllowance1 = Convert.IsDBNull(reader["OtherAllowance1"]) ? null : (decimal?)reader["OtherAllowance1"],
                OtherAllowance2 = Convert.IsDBNull(reader["OtherAllowance2"]) ? null : (decimal?)reader["OtherAllowance2"],
                OtherAllowance3 = Convert.IsDBNull(reader["OtherAllowance3"]) ? null : (decimal?)reader["OtherAllowance3"],
                LeaveAmount = Convert.IsDBNull(reader["LeaveAmount"]) ? null : (decimal?)reader["LeaveAmount"],
                Roundoff = Convert.IsDBNull(reader["Roundoff"]) ? null : (decimal?)reader["Roundoff"],
                AdvanceAmount = Convert.IsDBNull(reader["AdvanceAmount"]) ? null : (decimal?)reader["AdvanceAmount"],
                SalaryProcessed = (bool)reader["SalaryProcessed"],
                Locked = Convert.IsDBNull(reader["Locked"]) ? null : (bool?)reader["Locked"],
                DeductionDetailId = (int)reader["DeductionDetailId"],
                OtherDeduction1 = Convert.IsDBNull(reader["OtherDeduction1"]) ? null : (decimal?)reader["OtherDeduction1"],
                OtherDeduction2 = Convert.IsDBNull(reader["OtherDeduction2"]) ? null : (decimal?)reader["OtherDeduction2"],
                OtherDeduction3 = Convert.IsDBNull(reader["OtherDeduction3"]) ? null : (decimal?)reader["OtherDeduction3"],
                DeductionReason = reader["DeductionReason"].ToString(),
                GrossWage = Convert.IsDBNull(reader["GrossWage"]) ? null : (decimal?)reader["GrossWage"],
            };
        }

        public async Task<EmployeeEarningDetailModel> GetEmployeeEarningDetailDetails(int earningDetailsId)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (var cmd = new SqlCommand("udspEarningDetailsSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@EarningDetailsId", earningDetailsId));

                    // This default instance is what gets returned when no row comes back, so
                    // callers receive a blank model rather than null and cannot spot a missing
                    // record by a null check.
                    EmployeeEarningDetailModel response = new EmployeeEarningDetailModel ();

                    await sql.OpenAsync();

                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        // Each row read replaces the previous response, so if the procedure
                        // returns several rows, the last one wins. With rows A, B and C, the model
                        // built from C is returned.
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
        /// Maps only the earning columns, from EarningDetailsId through TotalEarning. The result
        /// set needs only these columns, and any extra columns are ignored.
        /// </summary>
        private EmployeeEarningDetailModel MapToDetail(SqlDataReader reader)
        {
                // The first seven columns are cast directly and must not be NULL. Each allowance
                // column maps DBNull to a null decimal?.
                return new EmployeeEarningDetailModel()
            {
                EarningDetailsId = (int)reader["EarningDetailsId"],
                EarningId = (int)reader["EarningId"],
                EarningMonth = (int)reader["EarningMonth"],
                EarningYear = (int)reader["EarningYear"],
                BasicAmount = (decimal)reader["BasicAmount"],
                DaAmount = (decimal)reader["DaAmount"],
                HraAmount = (decimal)reader["HraAmount"],
                SpecialAllowance = Convert.IsDBNull(reader["SpecialAllowance"]) ? null : (decimal?)reader["SpecialAllowance"],
                ConveyanceAmount = Convert.IsDBNull(reader["ConveyanceAmount"]) ? null : (decimal?)reader["ConveyanceAmount"],
                GroomingAllowanceAmount = Convert.IsDBNull(reader["GroomingAllowanceAmount"]) ? null : (decimal?)reader["GroomingAllowanceAmount"],
                WelfareAllowanceAmount = Convert.IsDBNull(reader["WelfareAllowanceAmount"]) ? null : (decimal?)reader["WelfareAllowanceAmount"],
                EducationAllowanceAmount = Convert.IsDBNull(reader["EducationAllowanceAmount"]) ? null : (decimal?)reader["EducationAllowanceAmount"],
                OtherAllowance = Convert.IsDBNull(reader["OtherAllowance"]) ? null : (decimal?)reader["OtherAllowance"],
                OverTimeAmount = Convert.IsDBNull(reader["OverTimeAmount"]) ? null : (decimal?)reader["OverTimeAmount"],
                LeaveEncashment = Convert.IsDBNull(reader["LeaveEncashment"]) ? null : (decimal?)reader["LeaveEncashment"],
                BonusAmount = Convert.IsDBNull(reader["BonusAmount"]) ? null : (decimal?)reader["BonusAmount"],
                TotalEarning = Convert.IsDBNull(reader["TotalEarning"]) ? null : (decimal?)reader["TotalEarning"],
            };
        }


        public async Task InsertEmployeeEarningDetail(EmployeeEarningDetailModel objEmployeeEarningDetail)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (var cmd = new SqlCommand("udspEarningDetailsInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // The first six values are non-nullable model properties and are passed as
                    // they are. The nullable ones that follow need the DBNull conversion.
                    cmd.Parameters.Add(new SqlParameter("@EarningId", objEmployeeEarningDetail.EarningId));
                    cmd.Parameters.Add(new SqlParameter("@EarningMonth", objEmployeeEarningDetail.EarningMonth));
                    cmd.Parameters.Add(new SqlParameter("@EarningYear", objEmployeeEarningDetail.EarningYear));
                    cmd.Parameters.Add(new SqlParameter("@BasicAmount", objEmployeeEarningDetail.BasicAmount));
                    cmd.Parameters.Add(new SqlParameter("@DaAmount", objEmployeeEarningDetail.DaAmount));
                    cmd.Parameters.Add(new SqlParameter("@HraAmount", objEmployeeEarningDetail.HraAmount));
                    // Casting to object boxes a null decimal? as a null reference, so ?? can swap
                    // in DBNull.Value. A parameter whose Value is null is not sent as SQL NULL, so
                    // without this swap the procedure would not receive the parameter.
                    cmd.Parameters.Add(new SqlParameter("@SpecialAllowance", (object)objEmployeeEarningDetail.SpecialAllowance ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@ConveyanceAmount", (object)objEmployeeEarningDetail.ConveyanceAmount ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@GroomingAllowanceAmount", (object)objEmployeeEarningDetail.GroomingAllowanceAmount ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@WelfareAllowanceAmount", (object)objEmployeeEarningDetail.WelfareAllowanceAmount ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@EducationAllowanceAmount", (object)objEmployeeEarningDetail.EducationAllowanceAmount ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@OtherAllowance", (object)objEmployeeEarningDetail.OtherAllowance ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@OverTimeAmount", (object)objEmployeeEarningDetail.OverTimeAmount ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@LeaveEncashment", (object)objEmployeeEarningDetail.LeaveEncashment ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@BonusAmount", (object)objEmployeeEarningDetail.BonusAmount ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@TotalEarning", (object)objEmployeeEarningDetail.TotalEarning ?? DBNull.Value));

                    // The non-query returns an affected-row count, which is discarded; the method
                    // does not report whether any row was inserted.
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }
        /// <summary>
        /// Updates an existing earning-detail row through udspEarningDetailsUpdate, identifying it
        /// by EarningDetailsId. EarningId is not sent, so any value in the model's EarningId has no
        /// effect on this call.
        /// </summary>
        public async Task UpdateEmployeeEarningDetail(EmployeeEarningDetailModel objEmployeeEarningDetail)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (var cmd = new SqlCommand("udspEarningDetailsUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@EarningDetailsId", objEmployeeEarningDetail.EarningDetailsId));
                    cmd.Parameters.Add(new SqlParameter("@EarningMonth", objEmployeeEarningDetail.EarningMonth));
                    cmd.Parameters.Add(new SqlParameter("@EarningYear", objEmployeeEarningDetail.EarningYear));
                    cmd.Parameters.Add(new SqlParameter("@BasicAmount", objEmployeeEarningDetail.BasicAmount));
                    cmd.Parameters.Add(new SqlParameter("@DaAmount", objEmployeeEarningDetail.DaAmount));
                    cmd.Parameters.Add(new SqlParameter("@HraAmount", objEmployeeEarningDetail.HraAmount));
                    // Uses the same null-to-DBNull conversion as the insert, so a null property is
                    // sent as SQL NULL rather than being left out.
                    cmd.Parameters.Add(new SqlParameter("@SpecialAllowance", (object)objEmployeeEarningDetail.SpecialAllowance ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@ConveyanceAmount", (object)objEmployeeEarningDetail.ConveyanceAmount ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@GroomingAllowanceAmount", (object)objEmployeeEarningDetail.GroomingAllowanceAmount ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@WelfareAllowanceAmount", (object)objEmployeeEarningDetail.WelfareAllowanceAmount ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@EducationAllowanceAmount", (object)objEmployeeEarningDetail.EducationAllowanceAmount ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@OtherAllowance", (object)objEmployeeEarningDetail.OtherAllowance ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@OverTimeAmount", (object)objEmployeeEarningDetail.OverTimeAmount ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@LeaveEncashment", (object)objEmployeeEarningDetail.LeaveEncashment ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@BonusAmount", (object)objEmployeeEarningDetail.BonusAmount ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@TotalEarning", (object)objEmployeeEarningDetail.TotalEarning ?? DBNull.Value));
                    // The row count is ignored here too, so an id that matches no row completes
                    // without error.
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Calls udspEarningDetailsDelete with a single key. Any other effects of the deletion are
        /// decided inside the procedure.
        /// </summary>
        public async Task DeleteEmployeeEarningDetail(int earningDetailsId)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (var cmd = new SqlCommand("udspEarningDetailsDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@EarningDetailsId", earningDetailsId));

                    await sql.OpenAsync();

                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Asks udspEmployeeEarningCalculation for the basic amount and pay type of one employee.
        /// The request is keyed by month, year, earning and work order, and the result is mapped by
        /// MapToValue.
        /// </summary>
        public async Task<EarningCalculationModel> GetEaringCalculation(int employeeId, int earningMonth, int earningYear, int earningId, int workOrderId)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (var cmd = new SqlCommand("udspEmployeeEarningCalculation", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@EmployeeId", employeeId));
                    cmd.Parameters.Add(new SqlParameter("@EarningMonth", earningMonth));
                    cmd.Parameters.Add(new SqlParameter("@EarningYear", earningYear));
                    cmd.Parameters.Add(new SqlParameter("@EarningId", earningId));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", workOrderId));


                    // A blank model is returned when the procedure yields no row, so BasicAmount
                    // then keeps the model's default value.
                    EarningCalculationModel response = new EarningCalculationModel();

                    await sql.OpenAsync();

                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        // Only the last row survives if several are returned, because each row
                        // read overwrites the response.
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
        /// BasicAmount is cast directly, so a NULL value throws InvalidCastException. PayType goes
        /// through ToString, so NULL becomes an empty string.
        /// </summary>
        private EarningCalculationModel MapToValue(SqlDataReader reader)
        {
            return new EarningCalculationModel()
            {
                BasicAmount = (decimal)reader["BasicAmount"],
                PayType = reader["PayType"].ToString()
            };
        }

        /// <summary>
        /// Sends the reason text and the three other-allowance values for one earning-detail row to
        /// udspEmployeeEarningDetailUpdate. The row count is discarded.
        /// </summary>
        public async Task UpdateEmployeeEarningDetailSave(EmployeeEarningDetailSaveModel objEmployeeEarningDetailSave)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (var cmd = new SqlCommand("udspEmployeeEarningDetailUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@EarningDetailsId", objEmployeeEarningDetailSave.EarningDetailsId));
                    // These values are handed to SqlParameter exactly as held in the model,
                    // without the DBNull conversion used in InsertEmployeeEarningDetail and
                    // UpdateEmployeeEarningDetail.
                    cmd.Parameters.Add(new SqlParameter("@Reason", objEmployeeEarningDetailSave.Reason));
                    cmd.Parameters.Add(new SqlParameter("@OtherAllowance1", objEmployeeEarningDetailSave.OtherAllowance1));
                    cmd.Parameters.Add(new SqlParameter("@OtherAllowance2", objEmployeeEarningDetailSave.OtherAllowance2));
                    cmd.Parameters.Add(new SqlParameter("@OtherAllowance3", objEmployeeEarningDetailSave.OtherAllowance3));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Passes the earning-detail, employee and work-order ids to udspEmployeeBonusUpdate. Any
        /// bonus figure is worked out inside the procedure, because no amount is sent from here.
        /// </summary>
        public async Task EmployeeBonusUpdate(int earningDetailsId,int employeeId, int workOrderId)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (var cmd = new SqlCommand("udspEmployeeBonusUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@EarningDetailsId", earningDetailsId));
                    cmd.Parameters.Add(new SqlParameter("@EmployeeId", employeeId));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", workOrderId));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Writes the three other-deduction values and their reason through
        /// udspEmployeeDeductionDetailUpdate. Both EarningDetailsId and DeductionDetailId are sent,
        /// so the procedure gets both keys.
        /// </summary>
        public async Task UpdateEmployeeDeductionDetail(EmployeeDeductionDetailModel objEmployeeDeductionDetail)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (var cmd = new SqlCommand("udspEmployeeDeductionDetailUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@EarningDetailsId", objEmployeeDeductionDetail.EarningDetailsId));
                    cmd.Parameters.Add(new SqlParameter("@DeductionDetailId", objEmployeeDeductionDetail.DeductionDetailId));
                    cmd.Parameters.Add(new SqlParameter("@OtherDeduction1", objEmployeeDeductionDetail.OtherDeduction1));
                    cmd.Parameters.Add(new SqlParameter("@OtherDeduction2", objEmployeeDeductionDetail.OtherDeduction2));
                    cmd.Parameters.Add(new SqlParameter("@OtherDeduction3", objEmployeeDeductionDetail.OtherDeduction3));
                    cmd.Parameters.Add(new SqlParameter("@Reason", objEmployeeDeductionDetail.Reason));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Sends the same five parameters as UpdateEmployeeEarningDetailSave, but to
        /// udspEmployeeOtherAllowanceUpdate. Any difference between the two methods lies only in
        /// the procedure each one calls.
        /// </summary>
        public async Task UpdateEmployeeOtherAllowance(EmployeeEarningDetailSaveModel objEmployeeOtherAllowance)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (var cmd = new SqlCommand("udspEmployeeOtherAllowanceUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@EarningDetailsId", objEmployeeOtherAllowance.EarningDetailsId));
                    cmd.Parameters.Add(new SqlParameter("@Reason", objEmployeeOtherAllowance.Reason));
                    cmd.Parameters.Add(new SqlParameter("@OtherAllowance1", objEmployeeOtherAllowance.OtherAllowance1));
                    cmd.Parameters.Add(new SqlParameter("@OtherAllowance2", objEmployeeOtherAllowance.OtherAllowance2));
                    cmd.Parameters.Add(new SqlParameter("@OtherAllowance3", objEmployeeOtherAllowance.OtherAllowance3));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Reads the other-allowance values and reason for one earning-detail row. It returns a
        /// blank model if no row comes back and the last row if several do, the same pattern as
        /// GetEmployeeEarningDetailDetails.
        /// </summary>
        public async Task<EmployeeEarningDetailSaveModel> GetEmployeeOtherAllowance(int earningDetailsId)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (var cmd = new SqlCommand("udspEmployeeOtherAllowanceSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@EarningDetailsId", earningDetailsId));

                    EmployeeEarningDetailSaveModel response = new EmployeeEarningDetailSaveModel();

                    await sql.OpenAsync();

                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            response = MapToDetailOtherAllowance(reader);
                        }
                    }
                    return response;
                }
            }
        }

        /// <summary>
        /// EarningDetailsId must be non-NULL because it is cast directly. Each allowance maps
        /// DBNull to null, and a NULL Reason becomes an empty string through ToString.
        /// </summary>
        private EmployeeEarningDetailSaveModel MapToDetailOtherAllowance(SqlDataReader reader)
        {
            return new EmployeeEarningDetailSaveModel()
            {
                EarningDetailsId = (int)reader["EarningDetailsId"],
                OtherAllowance1 = Convert.IsDBNull(reader["OtherAllowance1"]) ? null : (decimal?)reader["OtherAllowance1"],
                OtherAllowance2 = Convert.IsDBNull(reader["OtherAllowance2"]) ? null : (decimal?)reader["OtherAllowance2"],
                OtherAllowance3 = Convert.IsDBNull(reader["OtherAllowance3"]) ? null : (decimal?)reader["OtherAllowance3"],
                Reason = reader["Reason"].ToString()
            };
        }

    }
}
