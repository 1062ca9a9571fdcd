/*
 * Stores and reads per-company deduction rates through SQL Server stored procedures, using one
 * procedure for each operation. Each public method opens its own connection from the configured
 * connection string, runs one procedure, and disposes the connection, command and reader when it
 * returns. No state other than the connection string is shared between calls. The two read methods
 * call the same select procedure and differ only in the parameter they send. Each hands its rows
 * to its own private mapper, and both mappers turn a database null in a rate column into null.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using System.Data;
using System.Data.SqlClient;
using System.Reflection.Metadata;
using System.Security.Cryptography.X509Certificates;
namespace TordaVan.Api.Data.Services
{
    public class CompanyDeductionRepository : ICompanyDeductionRepository
    {
        /// <summary>
        /// Set once in the constructor from the "DefaultConnection" entry and used to build a fresh
        /// connection on every call.
        /// </summary>
        private readonly string _connectionString;

        public CompanyDeductionRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// Returns one DTO per row that the select procedure yields for the company, in reader
        /// order; a company with no rows gives an empty list, not null.
        /// </summary>
        public async Task<List<CompanyDeductionDto>> GetAll(int companyId)
        {
                using SqlConnection sql = new SqlConnection(_connectionString);
                using SqlCommand cmd = new SqlCommand("udspCompanyDeductionSelect", sql);
                cmd.CommandType = CommandType.StoredProcedure;
                List<CompanyDeductionDto> response = new List<CompanyDeductionDto>();
                // Only @CompanyId is sent here, whereas GetCompanyDeductionDetails sends only
                // @DeductionId to the same procedure.
                cmd.Parameters.Add(new SqlParameter("@CompanyId",companyId) );
                await sql.OpenAsync();
                using SqlDataReader reader = await cmd.ExecuteReaderAsync();
                while (await reader.ReadAsync())
                {
                    response.Add(MapToList(reader));
                }
                return response;
        }

        /// <summary>
        /// Unlike MapToDetail, this also reads CompanyName, so the result set it maps must carry
        /// that column. The id columns are unboxed straight to int, so a database null there throws
        /// InvalidCastException; only the four rate columns tolerate null.
        /// </summary>
        private CompanyDeductionDto MapToList(SqlDataReader reader)
        {
            return new CompanyDeductionDto()
            {
                                DeductionId = (int)reader["DeductionId"],
                                CompanyId = (int)reader["CompanyId"],
                                            EmployeePfRate = Convert.IsDBNull( reader["EmployeePfRate"]) ? null : (decimal?)reader["EmployeePfRate"] ,
                                            EmployerPfRate = Convert.IsDBNull( reader["EmployerPfRate"]) ? null : (decimal?)reader["EmployerPfRate"] ,
                                            PTaxRate = Convert.IsDBNull( reader["PTaxRate"]) ? null : (decimal?)reader["PTaxRate"] ,
                                            EsiRate = Convert.IsDBNull( reader["EsiRate"]) ? null : (decimal?)reader["EsiRate"] ,
                                CompanyName = reader["CompanyName"].ToString(),
            };
        }

        /// <summary>
        /// Returns the mapped row for one deduction id. If the procedure yields several rows, the
        /// loop overwrites the result each time, so the last row wins. If it yields none, the
        /// caller gets a newly constructed model with default values rather than null.
        /// </summary>
        public async Task<CompanyDeductionModel> GetCompanyDeductionDetails(int companyDeductionId)
        {
                using SqlConnection sql = new SqlConnection(_connectionString);
                using SqlCommand cmd = new SqlCommand("udspCompanyDeductionSelect", sql);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@DeductionId",companyDeductionId) );
                CompanyDeductionModel response = new CompanyDeductionModel();
                await sql.OpenAsync();
                using SqlDataReader reader = await cmd.ExecuteReaderAsync();
                while (await reader.ReadAsync())
                {
                    response = MapToDetail(reader);
                }
                return response;
        }

        private CompanyDeductionModel MapToDetail(SqlDataReader reader)
        {
            return new CompanyDeductionModel()
            {
                        DeductionId = (int)reader["DeductionId"],
                        CompanyId = (int)reader["CompanyId"],
                        EmployeePfRate = Convert.IsDBNull( reader["EmployeePfRate"]) ? null : (decimal?)reader["EmployeePfRate"] ,
                        EmployerPfRate = Convert.IsDBNull( reader["EmployerPfRate"]) ? null : (decimal?)reader["EmployerPfRate"] ,
                        PTaxRate = Convert.IsDBNull( reader["PTaxRate"]) ? null : (decimal?)reader["PTaxRate"] ,
                        EsiRate = Convert.IsDBNull( reader["EsiRate"]) ? null : (decimal?)reader["EsiRate"] 
            };
        }

        /// <summary>
        /// Sends each rate as it is on the model, including null ones. The deduction id is not
        /// sent, and the method returns nothing, so the caller learns no id for the new row from
        /// here.
        /// </summary>
        public async Task InsertCompanyDeduction(CompanyDeductionModel objCompanyDeduction)
        {
                using SqlConnection sql = new SqlConnection(_connectionString);
                using SqlCommand cmd = new SqlCommand("udspCompanyDeductionInsert", sql);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@CompanyId",objCompanyDeduction.CompanyId) );
                cmd.Parameters.Add(new SqlParameter("@EmployeePfRate",objCompanyDeduction.EmployeePfRate) );
                cmd.Parameters.Add(new SqlParameter("@EmployerPfRate",objCompanyDeduction.EmployerPfRate) );
                cmd.Parameters.Add(new SqlParameter("@PTaxRate",objCompanyDeduction.PTaxRate) );
                cmd.Parameters.Add(new SqlParameter("@EsiRate",objCompanyDeduction.EsiRate) );
                await sql.OpenAsync();
                await cmd.ExecuteNonQueryAsync();
        }

        public async Task UpdateCompanyDeduction(CompanyDeductionModel objCompanyDeduction)
        {
                using SqlConnection sql = new SqlConnection(_connectionString);
                using SqlCommand cmd = new SqlCommand("udspCompanyDeductionUpdate", sql);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@DeductionId",objCompanyDeduction.DeductionId) );
                cmd.Parameters.Add(new SqlParameter("@CompanyId",objCompanyDeduction.CompanyId) );
                cmd.Parameters.Add(new SqlParameter("@EmployeePfRate",objCompanyDeduction.EmployeePfRate) );
                cmd.Parameters.Add(new SqlParameter("@EmployerPfRate",objCompanyDeduction.EmployerPfRate) );
                cmd.Parameters.Add(new SqlParameter("@PTaxRate",objCompanyDeduction.PTaxRate) );
                cmd.Parameters.Add(new SqlParameter("@EsiRate",objCompanyDeduction.EsiRate) );
                await sql.OpenAsync();
                await cmd.ExecuteNonQueryAsync();
        }

        /// <summary>
        /// Passes only the id. Like the other write methods, it has no try block, so any exception
        /// from opening or executing reaches the caller.
        /// </summary>
        public async Task DeleteCompanyDeduction(int companyDeductionId)
        {
                using SqlConnection sql = new SqlConnection(_connectionString);
                using SqlCommand cmd = new SqlCommand("udspCompanyDeductionDelete", sql);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@DeductionId",companyDeductionId) );
                await sql.OpenAsync();
                await cmd.ExecuteNonQueryAsync();
        }
    }
}
