/*
 * Reads and writes employee earning records through SQL Server stored procedures, using a fresh
 * connection for every call. Each public method builds a SqlConnection from the connection string
 * captured in the constructor and sets up a stored-procedure command with named parameters. It
 * then opens the connection and either executes without reading results or streams rows through
 * one of two private mappers. GetAll and Search share a mapper that produces display rows with
 * names and text dates. GetEmployeeEarningDetails uses a narrower mapper that yields an editable
 * model with a real DateTime effective date.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class EmployeeEarningRepository : IEmployeeEarningRepository
    {
        /// <summary>
        /// Read once in the constructor under the name DefaultConnection and reused by every
        /// method; it is the only state the repository keeps between calls.
        /// </summary>
        private readonly string _connectionString;
        public EmployeeEarningRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }
        /// <summary>
        /// Returns one display row per record the select procedure yields for the company; an empty
        /// result set gives an empty list, never null.
        /// </summary>
        public async Task<List<EmployeeEarningDto>> GetAll(int companyId)
        {
            // The nested using blocks dispose the reader, then the command, then the connection,
            // so the connection is closed whether the method returns or throws.
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspEmployeeEarningSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@companyId", companyId));

                    List<EmployeeEarningDto> response = new List<EmployeeEarningDto>();
                    // Parameters are attached first; the connection must be open before
                    // ExecuteReaderAsync runs.
                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        // Each ReadAsync moves to the next row, and MapToList reads only the
                        // current row, so mapping has to happen inside the loop before the next
                        // ReadAsync.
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
        /// Maps the reader's current row to a display DTO. Every named column must exist in the
        /// result set, or the indexer throws. Non-null columns such as the ids and BasicRate are
        /// unboxed directly and throw InvalidCastException on a database null. Nullable columns are
        /// checked with Convert.IsDBNull first, so a null DaRate maps to null rather than 0. Text
        /// columns go through ToString, which turns a database null into an empty string rather
        /// than null.
        /// </summary>
        private EmployeeEarningDto MapToList(SqlDataReader reader)
        {
            // The unboxing casts need exact column types: BasicRate must arrive as a decimal
            // column, because a float or int would throw. EffectiveDateString is taken as text,
            // while EndDate stays a nullable DateTime.
            var earnings = new EmployeeEarningDto()
            {
                EarningId = (int)reader["EarningId"],
                EmployeeId = (int)reader["EmployeeId"],
                CompanyId = (int)reader["CompanyId"],
                BasicRate = (decimal)reader["BasicRate"],
                DaRate = Convert.IsDBNull(reader["DaRate"]) ? null : (decimal?)reader["DaRate"],
                HraRate = Convert.IsDBNull(reader["HraRate"]) ? null : (decimal?)reader["HraRate"],
                LeaveRate = Convert.IsDBNull(reader["LeaveRate"]) ? null : (decimal?)reader["LeaveRate"],
                EffectiveDateString = reader["EffectiveDateString"].ToString(),
                EndDate = Convert.IsDBNull(reader["EndDate"]) ? null : (DateTime?)reader["EndDate"],
                BonusRate = Convert.IsDBNull(reader["BonusRate"]) ? null : (decimal?)reader["BonusRate"],
                BonusCapAmount = Convert.IsDBNull(reader["BonusCapAmount"]) ? null : (decimal?)reader["BonusCapAmount"],
                OvertimeRate = Convert.IsDBNull(reader["OvertimeRate"]) ? null : (decimal?)reader["OvertimeRate"],
                SpecialAllowanceRate = Convert.IsDBNull(reader["SpecialAllowanceRate"]) ? null : (decimal?)reader["SpecialAllowanceRate"],
                GroomingAllowanceRate = Convert.IsDBNull(reader["GroomingAllowanceRate"]) ? null : (decimal?)reader["GroomingAllowanceRate"],
                ConveyanceAllowanceRate = Convert.IsDBNull(reader["ConveyanceAllowanceRate"]) ? null : (decimal?)reader["ConveyanceAllowanceRate"],
                EducationAllowanceRate = Convert.IsDBNull(reader["EducationAllowanceRate"]) ? null : (decimal?)reader["EducationAllowanceRate"],
                WelfareAllowanceRate = Convert.IsDBNull(reader["WelfareAllowanceRate"]) ? null : (decimal?)reader["WelfareAllowanceRate"],
                OtherAllowanceRate = Convert.IsDBNull(reader["OtherAllowanceRate"]) ? null : (decimal?)reader["OtherAllowanceRate"],
                EmployeeName = reader["EmployeeName"].ToString(),
                PartyName = reader["PartyName"].ToString(),
                SiteName = reader["SiteName"].ToString(),
                WorkOrderId = Convert.IsDBNull(reader["WorkOrderId"]) ? null : (int?)reader["WorkOrderId"],
                PartyId = Convert.IsDBNull(reader["PartyId"]) ? null : (int?)reader["PartyId"],
                SiteId = Convert.IsDBNull(reader["SiteId"]) ? null : (int?)reader["SiteId"],
                WorkOrderNo= reader["WorkOrderNo"].ToString(),
                DesignationName= reader["DesignationName"].ToString()
            };

            return earnings;

        }

        public async Task<EmployeeEarningModel> GetEmployeeEarningDetails(int employeeEarningId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspEmployeeEarningSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@EarningId", employeeEarningId));

                    // Initialised up front, so when no row matches the caller gets a model with
                    // default values instead of null.
                    EmployeeEarningModel response = new EmployeeEarningModel();
                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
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
        /// Builds the edit model from the current row. It reads fewer columns than MapToList: no
        /// leave or allowance rates and no names. It expects EffectiveDate as a date column and
        /// unboxes it without a null check, so a null effective date throws. Its field set matches
        /// what InsertEmployeeEarning and UpdateEmployeeEarning send.
        /// </summary>
        private EmployeeEarningModel MapToDetail(SqlDataReader reader)
        {
            var earnings = new EmployeeEarningModel()
            {
                EarningId = (int)reader["EarningId"],
                EmployeeId = (int)reader["EmployeeId"],
                CompanyId = (int)reader["CompanyId"],
                BasicRate = (decimal)reader["BasicRate"],
                DaRate = Convert.IsDBNull(reader["DaRate"]) ? null : (decimal?)reader["DaRate"],
                HraRate = Convert.IsDBNull(reader["HraRate"]) ? null : (decimal?)reader["HraRate"],
                EffectiveDate = (DateTime)reader["EffectiveDate"],
                EndDate = Convert.IsDBNull(reader["EndDate"]) ? null : (DateTime?)reader["EndDate"],
                BonusRate = Convert.IsDBNull(reader["BonusRate"]) ? null : (decimal?)reader["BonusRate"],
                BonusCapAmount = Convert.IsDBNull(reader["BonusCapAmount"]) ? null : (decimal?)reader["BonusCapAmount"],
                OvertimeRate = Convert.IsDBNull(reader["OvertimeRate"]) ? null : (decimal?)reader["OvertimeRate"],
                WorkOrderId = Convert.IsDBNull(reader["WorkOrderId"]) ? null : (int?)reader["WorkOrderId"],
                PartyId = Convert.IsDBNull(reader["PartyId"]) ? null : (int?)reader["PartyId"],
                SiteId = Convert.IsDBNull(reader["SiteId"]) ? null : (int?)reader["SiteId"],
            };

            return earnings;

        }
        /// <summary>
        /// Sends the edit model's fields to the insert procedure. The parameters mirror the fields
        /// MapToDetail fills, apart from EarningId, and no result is read back from the procedure.
        /// </summary>
        public async Task InsertEmployeeEarning(EmployeeEarningModel objEmployeeEarning)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspEmployeeEarningInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", objEmployeeEarning.CompanyId));
                    cmd.Parameters.Add(new SqlParameter("@EmployeeId", objEmployeeEarning.EmployeeId));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", objEmployeeEarning.WorkOrderId));
                    cmd.Parameters.Add(new SqlParameter("@SiteId", objEmployeeEarning.SiteId));
                    cmd.Parameters.Add(new SqlParameter("@PartyId", objEmployeeEarning.PartyId));
                    cmd.Parameters.Add(new SqlParameter("@BasicRate", objEmployeeEarning.BasicRate));
                    cmd.Parameters.Add(new SqlParameter("@DaRate", objEmployeeEarning.DaRate));
                    cmd.Parameters.Add(new SqlParameter("@HraRate", objEmployeeEarning.HraRate));
                    cmd.Parameters.Add(new SqlParameter("@EffectiveDate", objEmployeeEarning.EffectiveDate));
                    cmd.Parameters.Add(new SqlParameter("@EndDate", objEmployeeEarning.EndDate));
                    cmd.Parameters.Add(new SqlParameter("@BonusRate", objEmployeeEarning.BonusRate));
                    cmd.Parameters.Add(new SqlParameter("@BonusCapAmount", objEmployeeEarning.BonusCapAmount));
                    cmd.Parameters.Add(new SqlParameter("@OvertimeRate", objEmployeeEarning.OvertimeRate));

                    // The affected-row count from ExecuteNonQueryAsync is discarded, so this
                    // method completes normally even if the procedure changed nothing.
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();

                }
            }
        }
        public async Task UpdateEmployeeEarning(EmployeeEarningModel objEmployeeEarning)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspEmployeeEarningUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@EarningId", objEmployeeEarning.EarningId));
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", objEmployeeEarning.CompanyId));
                    cmd.Parameters.Add(new SqlParameter("@EmployeeId", objEmployeeEarning.EmployeeId));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", objEmployeeEarning.WorkOrderId));
                    cmd.Parameters.Add(new SqlParameter("@SiteId", objEmployeeEarning.SiteId));
                    cmd.Parameters.Add(new SqlParameter("@PartyId", objEmployeeEarning.PartyId));
                    cmd.Parameters.Add(new SqlParameter("@BasicRate", objEmployeeEarning.BasicRate));
                    cmd.Parameters.Add(new SqlParameter("@DaRate", objEmployeeEarning.DaRate));
                    cmd.Parameters.Add(new SqlParameter("@HraRate", objEmployeeEarning.HraRate));
                    cmd.Parameters.Add(new SqlParameter("@EffectiveDate", objEmployeeEarning.EffectiveDate));
                    cmd.Parameters.Add(new SqlParameter("@EndDate", objEmployeeEarning.EndDate));
                    cmd.Parameters.Add(new SqlParameter("@BonusRate", objEmployeeEarning.BonusRate));
                    cmd.Parameters.Add(new SqlParameter("@BonusCapAmount", objEmployeeEarning.BonusCapAmount));
                    cmd.Parameters.Add(new SqlParameter("@OvertimeRate", objEmployeeEarning.OvertimeRate));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();

                }
            }
        }

        /// <summary>
        /// Passes only the earning id. The affected-row count is ignored, so an id that matches
        /// nothing raises no error from this method.
        /// </summary>
        public async Task DeleteEmployeeEarning(int employeeEarningId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspEmployeeEarningDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@EarningId", employeeEarningId));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// A filtered form of GetAll. The same select procedure receives all six values, and the
        /// rows go through the same MapToList mapper, so the result has GetAll's shape. Every
        /// filter is a plain int and is always sent.
        /// </summary>
        public async Task<List<EmployeeEarningDto>> Search(int companyId, int partyId, int siteId, int workOrderId, int month, int year)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspEmployeeEarningSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));
                    cmd.Parameters.Add(new SqlParameter("@PartyId", partyId));
                    cmd.Parameters.Add(new SqlParameter("@SiteId", siteId));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", workOrderId));
                    cmd.Parameters.Add(new SqlParameter("@Month", month));
                    cmd.Parameters.Add(new SqlParameter("@Year", year));

                    List<EmployeeEarningDto> response = new List<EmployeeEarningDto>();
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
        /// Runs the recalculation procedure for one site and work order in a given month and year,
        /// passing the acting user id along. The method waits for the procedure to finish but reads
        /// nothing from it.
        /// </summary>
        public async Task GenerateEarning(RecalculateEarningModel objReCalculate)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspRecalculateSitewiseEmpEarnings", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@SiteId", objReCalculate.SiteId));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", objReCalculate.WorkOrderId));
                    cmd.Parameters.Add(new SqlParameter("@EarningMonth", objReCalculate.EarningMonth));
                    cmd.Parameters.Add(new SqlParameter("@EarningYear", objReCalculate.EarningYear));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objReCalculate.UserId));
                    
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();

                }
            }
        }
    }
}
