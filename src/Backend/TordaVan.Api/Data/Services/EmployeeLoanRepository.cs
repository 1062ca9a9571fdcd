/*
 * Reads and writes employee loan records in SQL Server through stored procedures, opening a new
 * connection for each call. Both read methods run the same select procedure, one with no
 * parameters and one with a loan id. They copy each row into either a DTO that includes joined
 * display names or a model that holds only the loan's own columns. Insert and update send the same
 * twelve loan fields, turning a null approver or null dates into DBNull, and update also sends the
 * id. Delete sends only the id, and the status update sends the id and the new status. The only
 * state shared between calls is the connection string.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class EmployeeLoanRepository : IEmployeeLoanRepository
    {
        /// <summary>
        /// Set once in the constructor; every method builds its own SqlConnection from it, so no
        /// connection stays open between calls.
        /// </summary>
        private readonly string _connectionString;

        public EmployeeLoanRepository(IConfiguration configuration)
        {
            // Reads the "DefaultConnection" entry under ConnectionStrings; nothing is checked
            // here, so a missing entry only shows up when a method tries to open the connection.
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// Runs the select procedure with no parameters and maps every row with MapToList; no rows
        /// gives an empty list, never null.
        /// </summary>
        public async Task<List<EmployeeLoanDto>> GetAll()
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand($"udspEmployeeLoanSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    var response = new List<EmployeeLoanDto>();
                    // The nested using blocks dispose the reader, command and connection in
                    // reverse order, even when reading throws.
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
        /// Non-nullable columns are cast directly, so a NULL in any of them throws
        /// InvalidCastException; only LoanApprovedBy, LoanApplyDate and LoanApprovedDate are
        /// checked with Convert.IsDBNull first. String columns go through ToString, which turns a
        /// NULL into an empty string. The five name columns must be in the result set, or the
        /// indexer throws IndexOutOfRangeException.
        /// </summary>
        private EmployeeLoanDto MapToList(SqlDataReader reader)
        {
            return new EmployeeLoanDto
            {
                EmployeeLoanId = (int)reader["EmployeeLoanId"],
                PartyId = (int)reader["PartyId"],
                SiteId = (int)reader["SiteId"],
                WorkOrderId = (int)reader["WorkOrderId"],
                EmployeeId = (int)reader["EmployeeId"],
                LoanAmount = (decimal)reader["LoanAmount"],
                LoanStartDate = (DateTime)reader["LoanStartDate"],
                NoOfInstallments = (int)reader["NoOfInstallments"],
                RateOfInterest = (decimal)reader["RateOfInterest"],
                ApprovedStatus = reader["ApprovedStatus"].ToString(),
                LoanApprovedBy = Convert.IsDBNull(reader["LoanApprovedBy"]) ? null : (int?)reader["LoanApprovedBy"],
                LoanApplyDate = Convert.IsDBNull(reader["LoanApplyDate"]) ? null : (DateTime?)reader["LoanApplyDate"],
                LoanApprovedDate = Convert.IsDBNull(reader["LoanApprovedDate"]) ? null : (DateTime?)reader["LoanApprovedDate"],
                EmployeeName = reader["EmployeeName"].ToString(),
                ApprovedBy = reader["ApprovedBy"].ToString(),
                PartyName = reader["PartyName"].ToString(),
                SiteName = reader["SiteName"].ToString(),
                WorkOrderNo = reader["WorkOrderNo"].ToString(),
            };
        }

        public async Task<EmployeeLoanModel> GetEmployeeLoanDetails(int employeeLoanId)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand($"udspEmployeeLoanSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@EmployeeLoanId", employeeLoanId));

                    var response = new EmployeeLoanModel();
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
        /// Uses the same casts and null handling as MapToList but reads only the loan's own
        /// columns, not the joined names; a column change has to be made in both mappers.
        /// </summary>
        private EmployeeLoanModel MapToDetail(SqlDataReader reader)
        {
            return new EmployeeLoanModel
            {
                EmployeeLoanId = (int)reader["EmployeeLoanId"],
                PartyId = (int)reader["PartyId"],
                SiteId = (int)reader["SiteId"],
                WorkOrderId = (int)reader["WorkOrderId"],
                EmployeeId = (int)reader["EmployeeId"],
                LoanAmount = (decimal)reader["LoanAmount"],
                LoanStartDate = (DateTime)reader["LoanStartDate"],
                NoOfInstallments = (int)reader["NoOfInstallments"],
                RateOfInterest = (decimal)reader["RateOfInterest"],
                ApprovedStatus = reader["ApprovedStatus"].ToString(),
                LoanApprovedBy = Convert.IsDBNull(reader["LoanApprovedBy"]) ? null : (int?)reader["LoanApprovedBy"],
                LoanApplyDate = Convert.IsDBNull(reader["LoanApplyDate"]) ? null : (DateTime?)reader["LoanApplyDate"],
                LoanApprovedDate = Convert.IsDBNull(reader["LoanApprovedDate"]) ? null : (DateTime?)reader["LoanApprovedDate"],
            };
        }

        /// <summary>
        /// Sends every field except EmployeeLoanId. Nothing is read back, so the caller does not
        /// learn the new row's id from this method.
        /// </summary>
        public async Task InsertEmployeeLoan(EmployeeLoanModel objEmployeeLoan)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand($"udspEmployeeLoanInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@PartyId", objEmployeeLoan.PartyId));
                    cmd.Parameters.Add(new SqlParameter("@SiteId", objEmployeeLoan.SiteId));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", objEmployeeLoan.WorkOrderId));
                    cmd.Parameters.Add(new SqlParameter("@EmployeeId", objEmployeeLoan.EmployeeId));
                    cmd.Parameters.Add(new SqlParameter("@LoanAmount", objEmployeeLoan.LoanAmount));
                    cmd.Parameters.Add(new SqlParameter("@LoanStartDate", objEmployeeLoan.LoanStartDate));
                    cmd.Parameters.Add(new SqlParameter("@NoOfInstallments", objEmployeeLoan.NoOfInstallments));
                    cmd.Parameters.Add(new SqlParameter("@RateOfInterest", objEmployeeLoan.RateOfInterest));
                    cmd.Parameters.Add(new SqlParameter("@ApprovedStatus", objEmployeeLoan.ApprovedStatus));
                    // Casting to object lets ?? swap a null for DBNull.Value. A plain null
                    // SqlParameter value is not sent as SQL NULL, so the procedure would treat the
                    // parameter as not supplied.
                    cmd.Parameters.Add(new SqlParameter("@LoanApprovedBy", (object)objEmployeeLoan.LoanApprovedBy ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@LoanApplyDate", (object)objEmployeeLoan.LoanApplyDate ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@LoanApprovedDate", (object)objEmployeeLoan.LoanApprovedDate ?? DBNull.Value));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        public async Task UpdateEmployeeLoan(EmployeeLoanModel objEmployeeLoan)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand($"udspEmployeeLoanUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@EmployeeLoanId", objEmployeeLoan.EmployeeLoanId));
                    cmd.Parameters.Add(new SqlParameter("@PartyId", objEmployeeLoan.PartyId));
                    cmd.Parameters.Add(new SqlParameter("@SiteId", objEmployeeLoan.SiteId));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", objEmployeeLoan.WorkOrderId));
                    cmd.Parameters.Add(new SqlParameter("@EmployeeId", objEmployeeLoan.EmployeeId));
                    cmd.Parameters.Add(new SqlParameter("@LoanAmount", objEmployeeLoan.LoanAmount));
                    cmd.Parameters.Add(new SqlParameter("@LoanStartDate", objEmployeeLoan.LoanStartDate));
                    cmd.Parameters.Add(new SqlParameter("@NoOfInstallments", objEmployeeLoan.NoOfInstallments));
                    cmd.Parameters.Add(new SqlParameter("@RateOfInterest", objEmployeeLoan.RateOfInterest));
                    cmd.Parameters.Add(new SqlParameter("@ApprovedStatus", objEmployeeLoan.ApprovedStatus));
                    cmd.Parameters.Add(new SqlParameter("@LoanApprovedBy", (object)objEmployeeLoan.LoanApprovedBy ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@LoanApplyDate", (object)objEmployeeLoan.LoanApplyDate ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@LoanApprovedDate", (object)objEmployeeLoan.LoanApprovedDate ?? DBNull.Value));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// The affected-row count from ExecuteNonQueryAsync is discarded, so an id that matches
        /// nothing raises no error here.
        /// </summary>
        public async Task DeleteEmployeeLoan(int employeeLoanId)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand($"udspEmployeeLoanDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@EmployeeLoanId", employeeLoanId));
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Sends only the id and ApprovedStatus to a separate procedure; the approver and approval
        /// date are not passed from this method.
        /// </summary>
        public async Task UpdateEmployeeLoanStatusUpdate(EmployeeLoanStatusModel objEmployeeLoan)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand($"udspEmployeeLoanStatusUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@EmployeeLoanId", objEmployeeLoan.EmployeeLoanId));
                    cmd.Parameters.Add(new SqlParameter("@ApprovedStatus", objEmployeeLoan.ApprovedStatus));
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

    }
}
