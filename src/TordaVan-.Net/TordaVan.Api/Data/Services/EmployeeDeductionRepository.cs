/*
 * Reads and writes employee deduction rows in SQL Server through stored procedures: it lists the
 * rows for one employee, fetches one row by its detail id, and inserts, updates and deletes rows.
 * Each public method builds its own connection and stored-procedure command from the stored
 * connection string, and disposes both before returning, so calls share nothing but that string.
 * Both reads call the same select procedure and differ only in the one parameter they pass; they
 * share a single row mapper that turns NULL amount columns into null decimals. The write methods
 * do the reverse, sending DBNull for every null amount.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using System.Data.SqlClient;
using System.Data;

namespace TordaVan.Api.Data.Services
{
    public class EmployeeDeductionRepository : IEmployeeDeductionRepository
    {
        /// <summary>
        /// Set once in the constructor and never changed; every method opens a new SqlConnection
        /// from it rather than keeping one open.
        /// </summary>
        private readonly string _connectionString;
        public EmployeeDeductionRepository(IConfiguration configuration)
        {
            // Reads the "DefaultConnection" entry a single time, so a later change to
            // configuration is not seen by an instance that already exists.
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        public async Task<List<EmployeeDeductionModel>> GetAll(int employeeId)
        {
            using(SqlConnection sql = new SqlConnection(_connectionString))
            {
                using(SqlCommand cmd = new SqlCommand("udspEmployeeDeductionSelect", sql))
                {
                    // Without StoredProcedure the command text would be run as a SQL batch, and
                    // the named parameters would not bind to the procedure's arguments.
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@EmployeeId", employeeId));
                    List<EmployeeDeductionModel> response = new List<EmployeeDeductionModel>();
                    // The connection is opened only after the command and its parameter are built,
                    // and it stays open just for this call.
                    await sql.OpenAsync();
                    using(SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while(await reader.ReadAsync())
                        {
                            // The mapper reads the reader's current row, so it must be called
                            // inside the loop after ReadAsync has returned true.
                            response.Add(MapToList(reader));
                        }
                    }
                    // The list is returned after the reader has been disposed; the command and
                    // connection are disposed as the using blocks exit.
                    return response;
                }
            }
        }
        /// <summary>
        /// Copies the current row into a new model by column name, so the procedure must return
        /// each named column or the indexer throws. The id, month and year columns are unboxed
        /// straight to int, so a NULL or a non-int value there throws InvalidCastException. Each
        /// amount column is checked with IsDBNull first: a NULL becomes null, and any other value
        /// is unboxed to decimal.
        /// </summary>
        private EmployeeDeductionModel MapToList(SqlDataReader reader)
        {
            var result = new EmployeeDeductionModel()
            {
                DeductionDetailId=(int) reader["DeductionDetailId"],
                DeductionId=(int) reader["DeductionId"],
                EmployeeId=(int) reader["EmployeeId"],
                DeductionMonth = (int) reader["DeductionMonth"],
                DeductionYear = (int) reader["DeductionYear"],
                ProvidentFundAmount=Convert.IsDBNull(reader["ProvidentFundAmount"]) ? null : (decimal?) reader["ProvidentFundAmount"],
                ProfessionalTaxAmount=Convert.IsDBNull(reader["ProfessionalTaxAmount"]) ? null : (decimal?) reader["ProfessionalTaxAmount"],
                EsiAmount=Convert.IsDBNull(reader["EsiAmount"]) ? null : (decimal?) reader["EsiAmount"],
                IncomeTaxAmount=Convert.IsDBNull(reader["IncomeTaxAmount"]) ? null : (decimal?) reader["IncomeTaxAmount"],
                LabourWelfareFundAmount=Convert.IsDBNull(reader["LabourWelfareFundAmount"]) ? null : (decimal?) reader["LabourWelfareFundAmount"],
                AdvanceAmount=Convert.IsDBNull(reader["AdvanceAmount"]) ? null : (decimal?) reader["AdvanceAmount"],
                LoanAmount=Convert.IsDBNull(reader["LoanAmount"]) ? null : (decimal?) reader["LoanAmount"],
                InstallmentAmount=Convert.IsDBNull(reader["InstallmentAmount"]) ? null : (decimal?) reader["InstallmentAmount"],
                FineAmount=Convert.IsDBNull(reader["FineAmount"]) ? null : (decimal?) reader["FineAmount"],
                OtherDeduction1=Convert.IsDBNull(reader["OtherDeduction1"]) ? null : (decimal?) reader["OtherDeduction1"],
                OtherDeduction2=Convert.IsDBNull(reader["OtherDeduction2"]) ? null : (decimal?) reader["OtherDeduction2"],
                OtherDeduction3=Convert.IsDBNull(reader["OtherDeduction3"]) ? null : (decimal?) reader["OtherDeduction3"],
                TotalDeduction=Convert.IsDBNull(reader["TotalDeduction"]) ? null : (decimal?) reader["TotalDeduction"]
            };
            return result;
        }

        public async Task<EmployeeDeductionModel> GetEmployeeDeductionDetails(int deductionDetailId)
        {
            using(SqlConnection sql= new SqlConnection(_connectionString))
            {
                using(SqlCommand cmd = new SqlCommand ("udspEmployeeDeductionSelect", sql))
                {
                    cmd.CommandType= CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@DeductionDetailId", deductionDetailId));
                    // Starts as a default-constructed model, so a detail id with no row returns
                    // that empty instance rather than null; callers must tell the two apart from
                    // its values.
                    EmployeeDeductionModel response = new EmployeeDeductionModel();
                    await sql.OpenAsync();
                    using(SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while(await reader.ReadAsync())
                        {
                            response = MapToList(reader);
                        }
                    }
                    return response;
                }
            }
        }

        /// <summary>
        /// Sends every field except DeductionDetailId, which is not passed on insert.
        /// TotalDeduction is sent as the caller set it and is not worked out from the other amounts
        /// here.
        /// </summary>
        public async Task InsertEmployeeDeduction(EmployeeDeductionModel objEmployeeDeduction)
        {
            using(SqlConnection sql = new SqlConnection(_connectionString))
            {
                using(SqlCommand cmd = new SqlCommand("udspEmployeeDeductionInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add (new SqlParameter("@DeductionId", objEmployeeDeduction.DeductionId));
                    cmd.Parameters.Add (new SqlParameter("@EmployeeId", objEmployeeDeduction.EmployeeId));
                    cmd.Parameters.Add (new SqlParameter("@DeductionMonth", objEmployeeDeduction.DeductionMonth));
                    cmd.Parameters.Add (new SqlParameter("@DeductionYear", objEmployeeDeduction.DeductionYear));
                    // The cast to object lets ?? pick between a boxed decimal and DBNull.Value; a
                    // parameter whose Value is plain null is not sent as SQL NULL, so a null
                    // amount must become DBNull.
                    cmd.Parameters.Add (new SqlParameter("@ProvidentFundAmount", (object)objEmployeeDeduction.ProvidentFundAmount ?? DBNull.Value));
                    cmd.Parameters.Add (new SqlParameter("@ProfessionalTaxAmount", (object)objEmployeeDeduction.ProfessionalTaxAmount ?? DBNull.Value));
                    cmd.Parameters.Add (new SqlParameter("@EsiAmount", (object)objEmployeeDeduction.EsiAmount ?? DBNull.Value));
                    cmd.Parameters.Add (new SqlParameter("@IncomeTaxAmount", (object)objEmployeeDeduction.IncomeTaxAmount ?? DBNull.Value));
                    cmd.Parameters.Add (new SqlParameter("@LabourWelfareFundAmount", (object)objEmployeeDeduction.LabourWelfareFundAmount ?? DBNull.Value));
                    cmd.Parameters.Add (new SqlParameter("@AdvanceAmount", (object)objEmployeeDeduction.AdvanceAmount ?? DBNull.Value));
                    cmd.Parameters.Add (new SqlParameter("@LoanAmount", (object)objEmployeeDeduction.LoanAmount ?? DBNull.Value));
                    cmd.Parameters.Add (new SqlParameter("@InstallmentAmount", (object)objEmployeeDeduction.InstallmentAmount ?? DBNull.Value));
                    cmd.Parameters.Add (new SqlParameter("@FineAmount", (object)objEmployeeDeduction.FineAmount ?? DBNull.Value));
                    cmd.Parameters.Add (new SqlParameter("@OtherDeduction1", (object)objEmployeeDeduction.OtherDeduction1 ?? DBNull.Value));
                    cmd.Parameters.Add (new SqlParameter("@OtherDeduction2", (object)objEmployeeDeduction.OtherDeduction2 ?? DBNull.Value));
                    cmd.Parameters.Add (new SqlParameter("@OtherDeduction3", (object)objEmployeeDeduction.OtherDeduction3 ?? DBNull.Value));
                    cmd.Parameters.Add (new SqlParameter("@TotalDeduction", (object)objEmployeeDeduction.TotalDeduction ?? DBNull.Value));
                    await sql.OpenAsync();
                    // The affected-row count is discarded and nothing is read back, so the caller
                    // learns neither the new row's id nor whether a row was written.
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        public async Task UpdateEmployeeDeduction(EmployeeDeductionModel objEmployeeDeduction)
        {
            using(SqlConnection sql = new SqlConnection(_connectionString))
            {
                using(SqlCommand cmd = new SqlCommand("udspEmployeeDeductionUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@DeductionDetailId", objEmployeeDeduction.DeductionDetailId));
                    cmd.Parameters.Add (new SqlParameter("@DeductionId", objEmployeeDeduction.DeductionId));
                    cmd.Parameters.Add (new SqlParameter("@EmployeeId", objEmployeeDeduction.EmployeeId));
                    cmd.Parameters.Add (new SqlParameter("@DeductionMonth", objEmployeeDeduction.DeductionMonth));
                    cmd.Parameters.Add (new SqlParameter("@DeductionYear", objEmployeeDeduction.DeductionYear));
                    cmd.Parameters.Add (new SqlParameter("@ProvidentFundAmount", (object)objEmployeeDeduction.ProvidentFundAmount ?? DBNull.Value));
                    cmd.Parameters.Add (new SqlParameter("@ProfessionalTaxAmount", (object)objEmployeeDeduction.ProfessionalTaxAmount ?? DBNull.Value));
                    cmd.Parameters.Add (new SqlParameter("@EsiAmount", (object)objEmployeeDeduction.EsiAmount ?? DBNull.Value));
                    cmd.Parameters.Add (new SqlParameter("@IncomeTaxAmount", (object)objEmployeeDeduction.IncomeTaxAmount ?? DBNull.Value));
                    cmd.Parameters.Add (new SqlParameter("@LabourWelfareFundAmount", (object)objEmployeeDeduction.LabourWelfareFundAmount ?? DBNull.Value));
                    cmd.Parameters.Add (new SqlParameter("@AdvanceAmount", (object)objEmployeeDeduction.AdvanceAmount ?? DBNull.Value));
                    cmd.Parameters.Add (new SqlParameter("@LoanAmount", (object)objEmployeeDeduction.LoanAmount ?? DBNull.Value));
                    cmd.Parameters.Add (new SqlParameter("@InstallmentAmount", (object)objEmployeeDeduction.InstallmentAmount ?? DBNull.Value));
                    cmd.Parameters.Add (new SqlParameter("@FineAmount", (object)objEmployeeDeduction.FineAmount ?? DBNull.Value));
                    cmd.Parameters.Add (new SqlParameter("@OtherDeduction1", (object)objEmployeeDeduction.OtherDeduction1 ?? DBNull.Value));
                    cmd.Parameters.Add (new SqlParameter("@OtherDeduction2", (object)objEmployeeDeduction.OtherDeduction2 ?? DBNull.Value));
                    cmd.Parameters.Add (new SqlParameter("@OtherDeduction3", (object)objEmployeeDeduction.OtherDeduction3 ?? DBNull.Value));
                    cmd.Parameters.Add (new SqlParameter("@TotalDeduction", (object)objEmployeeDeduction.TotalDeduction ?? DBNull.Value));
                    await sql.OpenAsync();
                    // The affected-row count is ignored, so an id that matches no row finishes
                    // without any error from this method.
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Takes only the detail id, which must identify the row exactly as it does for update and
        /// the single-row read.
        /// </summary>
        public async Task DeleteEmployeeDeduction(int deductionDetailId)
        {
            using(SqlConnection sql = new SqlConnection(_connectionString))
            {
                using(SqlCommand cmd = new SqlCommand("udspEmployeeDeductionDelete", sql))
                {
                    cmd.CommandType= CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@DeductionDetailId", deductionDetailId));
                    await sql.OpenAsync();
                    // As with update, the row count is discarded, so deleting an id that does not
                    // exist does not raise an error here.
                    await cmd.ExecuteNonQueryAsync();
                }
            }

        }
    }
}
