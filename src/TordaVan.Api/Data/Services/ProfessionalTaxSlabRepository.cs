/*
 * Manages professional tax slabs through stored procedures: listing, fetching one slab, inserting,
 * updating, deleting and a per-state dropdown list. Each method opens its own connection from the
 * stored connection string, runs one procedure and lets exceptions reach the caller.
 * udspProfessionalTaxSlabSelect serves both GetAll and GetProfessionalTaxSlabDetails. The two
 * calls differ only in whether @PtaxSlabId is sent, and each reads its rows with a different
 * mapper expecting different columns. The procedure's output for each case must match the mapper
 * used.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class ProfessionalTaxSlabRepository : IProfessionalTaxSlabRepository
    {
        private readonly string _connectionString;

        /// <summary>
        /// Stores the "DefaultConnection" string; each method creates and disposes its own
        /// connection.
        /// </summary>
        public ProfessionalTaxSlabRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");

        }

        /// <summary>
        /// Calls the select procedure with no parameters and maps every row with MapToList.
        /// </summary>
        public async Task<List<ProfessionalTaxSlabDto>> GetAll()
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspProfessionalTaxSlabSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    List<ProfessionalTaxSlabDto> response = new List<ProfessionalTaxSlabDto>();
                    await sql.OpenAsync();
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
        /// The list shape holds display text: FinancialYear, TaxAmounts, SalaryFroms and SalaryTos
        /// are read as strings through ToString, so a NULL becomes an empty string. The id columns
        /// are unboxed as int and throw if NULL.
        /// </summary>
        private ProfessionalTaxSlabDto MapToList(SqlDataReader reader)
        {
            return new ProfessionalTaxSlabDto()
            {
                PtaxSlabId = (int)reader["PtaxSlabId"],
                FinancialYear = reader["FinancialYear"].ToString(),
                FinancialMonth = reader["FinancialMonth"].ToString(),
                StateId = (int)reader["StateId"],
                StateName = reader["StateName"].ToString(),
                CountryId = (int)reader["CountryId"],
                CountryName = reader["CountryName"].ToString(),
                TaxAmounts = reader["TaxAmounts"].ToString(),
                SalaryFroms = reader["SalaryFroms"].ToString(),
                SalaryTos = reader["SalaryTos"].ToString(),
            };
        }

        public async Task<ProfessionalTaxSlabDto> GetProfessionalTaxSlabDetails(int ptaxSlabId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspProfessionalTaxSlabSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@PtaxSlabId", ptaxSlabId));
                    ProfessionalTaxSlabDto response = new ProfessionalTaxSlabDto();
                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        // Each row replaces the previous one, so with several rows the last one
                        // wins. With no rows the caller gets a new ProfessionalTaxSlabDto with
                        // default values instead of null.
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
        /// Reads FinancialYearId, SalaryFrom, SalaryTo and TaxAmount as int, where MapToList reads
        /// text columns. Any of these that is NULL or not a 32-bit integer makes the cast throw.
        /// FinancialMonth is the only text field here.
        /// </summary>
        private ProfessionalTaxSlabDto MapToDetail(SqlDataReader reader)
        {
            return new ProfessionalTaxSlabDto()
            {
                PtaxSlabId = (int)reader["PtaxSlabId"],
                FinancialYearId = (int)reader["FinancialYearId"],
                FinancialMonth = reader["FinancialMonth"].ToString(),
                StateId = (int)reader["StateId"],
                SalaryFrom = (int)reader["SalaryFrom"],
                SalaryTo = (int)reader["SalaryTo"],
                TaxAmount = (int)reader["TaxAmount"],
                CountryId = (int)reader["CountryId"],
            };
        }

        /// <summary>
        /// Sends the six slab values plus UserId. No PtaxSlabId is passed, so any key for the new
        /// row comes from the procedure and is not returned.
        /// </summary>
        public async Task InsertProfessionalTaxSlab(ProfessionalTaxSlabModel objProfessionalTaxSlab)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspProfessionalTaxSlabInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@FinancialYearId", objProfessionalTaxSlab.FinancialYearId));
                    cmd.Parameters.Add(new SqlParameter("@FinancialMonth", objProfessionalTaxSlab.FinancialMonth));
                    cmd.Parameters.Add(new SqlParameter("@StateId", objProfessionalTaxSlab.StateId));
                    cmd.Parameters.Add(new SqlParameter("@SalaryFrom", objProfessionalTaxSlab.SalaryFrom));
                    cmd.Parameters.Add(new SqlParameter("@SalaryTo", objProfessionalTaxSlab.SalaryTo));
                    cmd.Parameters.Add(new SqlParameter("@TaxAmount", objProfessionalTaxSlab.TaxAmount));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objProfessionalTaxSlab.UserId));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                    return; 
                }
            }
        }

        /// <summary>
        /// Sends the same values as the insert plus PtaxSlabId, which picks the row to change. An
        /// id with no matching row raises no error here.
        /// </summary>
        public async Task UpdateProfessionalTaxSlab(ProfessionalTaxSlabModel objProfessionalTaxSlab)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspProfessionalTaxSlabUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@PtaxSlabId", objProfessionalTaxSlab.PtaxSlabId));                    
                    cmd.Parameters.Add(new SqlParameter("@FinancialYearId", objProfessionalTaxSlab.FinancialYearId));
                    cmd.Parameters.Add(new SqlParameter("@FinancialMonth", objProfessionalTaxSlab.FinancialMonth));
                    cmd.Parameters.Add(new SqlParameter("@StateId", objProfessionalTaxSlab.StateId));
                    cmd.Parameters.Add(new SqlParameter("@SalaryFrom", objProfessionalTaxSlab.SalaryFrom));
                    cmd.Parameters.Add(new SqlParameter("@SalaryTo", objProfessionalTaxSlab.SalaryTo));
                    cmd.Parameters.Add(new SqlParameter("@TaxAmount", objProfessionalTaxSlab.TaxAmount));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objProfessionalTaxSlab.UserId));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                    return;
                }
            }
        }

        /// <summary>
        /// Deletes by PtaxSlabId alone. The affected-row count is ignored, so an unknown id passes
        /// silently.
        /// </summary>
        public async Task DeleteProfessionalTaxSlab(int ptaxSlabId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspProfessionalTaxSlabDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@PtaxSlabId", ptaxSlabId));
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                    return;
                }
            }
        }

        /// <summary>
        /// Returns id and label pairs for the slabs of one state, for use in a selection list.
        /// </summary>
        public async Task<List<ProfessionalTaxSlabDropDownModel>> GetProfessionalTaxSlabForDdl(int stateId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspProfessionalTaxSlabDdlSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@StateId", stateId));

                    List<ProfessionalTaxSlabDropDownModel> response = new List<ProfessionalTaxSlabDropDownModel>();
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
        /// Only two columns are read. PtaxSlab is already formatted text from the procedure, and a
        /// NULL label becomes an empty string.
        /// </summary>
        private ProfessionalTaxSlabDropDownModel MapValueForDdl(SqlDataReader reader)
        {
            return new ProfessionalTaxSlabDropDownModel()
            {
                PtaxSlabId = (int)reader["PtaxSlabId"],
                PtaxSlab = reader["PtaxSlab"].ToString(),
            };
        }

    }
}
