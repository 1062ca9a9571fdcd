/*
 * Reads, adds, changes and deletes employee advance records through SQL Server stored procedures.
 * Each public method opens its own connection from the one connection string kept by the
 * constructor, runs one procedure and disposes everything before it returns. GetAll and
 * GetEmployeeAdvanceDetails call the same select procedure with different parameters. Each of them
 * copies reader rows into objects through its own private mapper: MapToList for the list DTO with
 * display names, and MapToDetail for the editable model. Insert and update send the same set of
 * fields, and update also sends the record key.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class EmployeeAdvanceRepository : IEmployeeAdvanceRepository
    {
        /// <summary>
        /// Holds the "DefaultConnection" string read once at construction. It is shared by every
        /// method, and no connection is kept open between calls.
        /// </summary>
        private readonly string _connectionString;
        public EmployeeAdvanceRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection")!;
        }

        /// <summary>
        /// Returns one DTO per row the select procedure yields for the company, in the order the
        /// reader delivers them. If there are no rows, it returns an empty list, not null.
        /// </summary>
        public async Task<List<EmployeeAdvanceDto>> GetAll(int companyId)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (var cmd = new SqlCommand("udspEmployeeAdvanceSelect", sql))
                {
                    // Without StoredProcedure the command text would be run as a plain SQL batch,
                    // and the parameter would not be bound to the procedure.
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));
                    List<EmployeeAdvanceDto> response = new List<EmployeeAdvanceDto>();
                    // The connection must be open before ExecuteReaderAsync. The parameters can be
                    // added before that because they are only sent on execution.
                    await sql.OpenAsync();
                    // The reader is disposed before the command and the connection, so all rows
                    // must be read and mapped inside this block.
                    using (var reader = await cmd.ExecuteReaderAsync())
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
        /// Maps the current reader row without advancing it. Non-nullable columns use direct casts,
        /// so a DBNull in any of them throws InvalidCastException. A column missing from the result
        /// set throws from the indexer.
        /// </summary>
        private EmployeeAdvanceDto MapToList(SqlDataReader reader)
        {
            // Only NoOfInstallments and RemainingAmount are checked for DBNull and become null.
            // Text columns go through ToString, so a DBNull text value becomes an empty string
            // instead of null. The issue date arrives as the preformatted IssueDateString column,
            // not as a DateTime.
            EmployeeAdvanceDto response = new EmployeeAdvanceDto
            {
                EmployeeAdvanceId = (int)reader["EmployeeAdvanceId"],
                PartyId = (int)reader["PartyId"],
                SiteId = (int)reader["SiteId"],
                WorkOrderId = (int)reader["WorkOrderId"],
                EmployeeId = (int)reader["EmployeeId"],
                AdvanceAmount = (decimal)reader["AdvanceAmount"],
                NoOfInstallments = Convert.IsDBNull(reader["NoOfInstallments"]) ? null : (int?)reader["NoOfInstallments"],
                IssueDateString = reader["IssueDateString"].ToString()!,
                RemainingAmount = Convert.IsDBNull(reader["RemainingAmount"]) ? null : (decimal?)reader["RemainingAmount"],
                PurposeOfAdvance = reader["PurposeOfAdvance"].ToString()!,
                Remarks = reader["Remarks"].ToString()!,
                MonthOfDeductions = reader["MonthOfDeductions"].ToString()!,
                YearOfDeduction = (int)(reader["YearOfDeduction"]),
                PartyName = reader["PartyName"].ToString()!,
                SiteName = reader["SiteName"].ToString()!,
                WorkOrderNo = reader["WorkOrderNo"].ToString()!,
                EmployeeName = reader["EmployeeName"].ToString()!,
                CompanyName = reader["CompanyName"].ToString()!
            };


            return response;
        }

        public async Task<EmployeeAdvanceModel> GetEmployeeAdvanceDetails(int employeeAdvanceId)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (var cmd = new SqlCommand("udspEmployeeAdvanceSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@EmployeeAdvanceId", employeeAdvanceId));
                    // This empty model is returned when no row comes back, so callers get default
                    // values such as EmployeeAdvanceId 0 instead of null.
                    EmployeeAdvanceModel response = new EmployeeAdvanceModel();
                    await sql.OpenAsync();
                    using (var reader = await cmd.ExecuteReaderAsync())
                    {
                        // Each row overwrites the previous result. If the procedure returns three
                        // rows, only the third is returned.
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
        /// Unlike MapToList, this reads IssueDate as a DateTime and skips the joined name columns,
        /// so the result can be sent back to the insert or update procedures. A DBNull IssueDate
        /// throws on the cast.
        /// </summary>
        private EmployeeAdvanceModel MapToDetail(SqlDataReader reader)
        {
            EmployeeAdvanceModel response = new EmployeeAdvanceModel
            {
                EmployeeAdvanceId = (int)reader["EmployeeAdvanceId"],
                PartyId = (int)reader["PartyId"],
                SiteId = (int)reader["SiteId"],
                WorkOrderId = (int)reader["WorkOrderId"],
                EmployeeId = (int)reader["EmployeeId"],
                AdvanceAmount = (decimal)reader["AdvanceAmount"],
                NoOfInstallments = Convert.IsDBNull(reader["NoOfInstallments"]) ? null : (int?)reader["NoOfInstallments"],
                IssueDate = (DateTime)reader["IssueDate"],
                RemainingAmount = Convert.IsDBNull(reader["RemainingAmount"]) ? null : (decimal?)reader["RemainingAmount"],
                PurposeOfAdvance = reader["PurposeOfAdvance"].ToString()!,
                Remarks = reader["Remarks"].ToString()!,
                MonthOfDeductions = reader["MonthOfDeductions"].ToString()!,
                YearOfDeduction = (int)reader["YearOfDeduction"]
            };


            return response;
        }

        /// <summary>
        /// Sends every editable field plus UserId to the insert procedure. EmployeeAdvanceId is not
        /// sent, and nothing from the procedure is read back, so the caller does not learn any key
        /// it assigns.
        /// </summary>
        public async Task InsertEmployeeAdvance(EmployeeAdvanceModel objEmployeeAdvance)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (var cmd = new SqlCommand("udspEmployeeAdvanceInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@PartyId", objEmployeeAdvance.PartyId));
                    cmd.Parameters.Add(new SqlParameter("@SiteId", objEmployeeAdvance.SiteId));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", objEmployeeAdvance.WorkOrderId));
                    cmd.Parameters.Add(new SqlParameter("@EmployeeId", objEmployeeAdvance.EmployeeId));
                    cmd.Parameters.Add(new SqlParameter("@AdvanceAmount", objEmployeeAdvance.AdvanceAmount));
                    // A SqlParameter whose Value is null is treated as not supplied. The nullable
                    // installment count is therefore changed to DBNull.Value so the procedure
                    // receives an explicit SQL NULL. RemainingAmount is handled the same way.
                    cmd.Parameters.Add(new SqlParameter("@NoOfInstallments", (object?)objEmployeeAdvance.NoOfInstallments ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@IssueDate", objEmployeeAdvance.IssueDate));
                    cmd.Parameters.Add(new SqlParameter("@RemainingAmount", (object?)objEmployeeAdvance.RemainingAmount ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@PurposeOfAdvance", objEmployeeAdvance.PurposeOfAdvance));
                    cmd.Parameters.Add(new SqlParameter("@Remarks", objEmployeeAdvance.Remarks));
                    cmd.Parameters.Add(new SqlParameter("@MonthOfDeductions", objEmployeeAdvance.MonthOfDeductions));
                    cmd.Parameters.Add(new SqlParameter("@YearOfDeduction", objEmployeeAdvance.YearOfDeduction));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objEmployeeAdvance.UserId));

                    // ExecuteNonQueryAsync returns the affected row count, but it is discarded. An
                    // insert that changes nothing is not reported to the caller.
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Sends the same fields as InsertEmployeeAdvance, plus the record key. Any change to the
        /// insert parameter list needs the same change here.
        /// </summary>
        public async Task UpdateEmployeeAdvance(EmployeeAdvanceModel objEmployeeAdvance)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (var cmd = new SqlCommand("udspEmployeeAdvanceUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // This key comes from the model. A model built by the empty fallback in
                    // GetEmployeeAdvanceDetails carries 0 here.
                    cmd.Parameters.Add(new SqlParameter("@EmployeeAdvanceId", objEmployeeAdvance.EmployeeAdvanceId));
                    cmd.Parameters.Add(new SqlParameter("@PartyId", objEmployeeAdvance.PartyId));
                    cmd.Parameters.Add(new SqlParameter("@SiteId", objEmployeeAdvance.SiteId));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", objEmployeeAdvance.WorkOrderId));
                    cmd.Parameters.Add(new SqlParameter("@EmployeeId", objEmployeeAdvance.EmployeeId));
                    cmd.Parameters.Add(new SqlParameter("@AdvanceAmount", objEmployeeAdvance.AdvanceAmount));
                    cmd.Parameters.Add(new SqlParameter("@NoOfInstallments", (object?)objEmployeeAdvance.NoOfInstallments ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@IssueDate", objEmployeeAdvance.IssueDate));
                    cmd.Parameters.Add(new SqlParameter("@RemainingAmount", (object?)objEmployeeAdvance.RemainingAmount ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@PurposeOfAdvance", objEmployeeAdvance.PurposeOfAdvance));
                    cmd.Parameters.Add(new SqlParameter("@Remarks", objEmployeeAdvance.Remarks));
                    cmd.Parameters.Add(new SqlParameter("@MonthOfDeductions", objEmployeeAdvance.MonthOfDeductions));
                    cmd.Parameters.Add(new SqlParameter("@YearOfDeduction", objEmployeeAdvance.YearOfDeduction));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objEmployeeAdvance.UserId));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Passes only the key to the delete procedure.
        /// </summary>
        public async Task DeleteEmployeeAdvance(int employeeAdvanceId)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (var cmd = new SqlCommand("udspEmployeeAdvanceDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@EmployeeAdvanceId", employeeAdvanceId));

                    await sql.OpenAsync();
                    // The affected row count is ignored, so deleting a key that has no row
                    // completes without error unless the procedure itself raises one.
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }
    }
}
