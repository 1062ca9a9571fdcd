/*
 * Reads and writes the detail lines of a petty expense through stored procedures, opening a new
 * connection for each call. Each line holds a travel leg with a cost and an optional miscellaneous
 * item. One select procedure serves both reads: given the parent @PettyExpenseId it lists the
 * lines, and given @PettyExpenseDetailId it returns one. Insert and update both take the DTO.
 * Insert also passes an allowance type and a total, while update passes the total and the detail
 * id.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class EmployeePettyExpenseDetailRepository : IEmployeePettyExpenseDetailRepository
    {
        /// <summary>
        /// Set once in the constructor from the "DefaultConnection" entry and used by every method
        /// to open its own connection.
        /// </summary>
        private readonly string _connectionString;

        public EmployeePettyExpenseDetailRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// Lists the lines whose parent is pettyExpenseId; no matching rows gives an empty list,
        /// not null.
        /// </summary>
        public async Task<List<EmployeePettyExpenseDetailDto>> GetAll(int pettyExpenseId)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand($"udspEmployeePettyExpenseDetailSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@PettyExpenseId", pettyExpenseId));

                    var response = new List<EmployeePettyExpenseDetailDto>();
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
        /// Cost is cast straight to decimal and throws InvalidCastException on a NULL, while a NULL
        /// MiscellaneousCost becomes null. Text columns pass through ToString, so a NULL becomes an
        /// empty string.
        /// </summary>
        private EmployeePettyExpenseDetailDto MapToList(SqlDataReader reader)
        {
            return new EmployeePettyExpenseDetailDto
            {
                PettyExpenseDetailId = (int)reader["PettyExpenseDetailId"],
                PettyExpenseId = (int)reader["PettyExpenseId"],
                TravelFrom = reader["TravelFrom"].ToString(),
                TravelTo = reader["TravelTo"].ToString(),
                ModeOfTravel = reader["ModeOfTravel"].ToString(),
                Cost = (decimal)reader["Cost"],
                MiscellaneousExpense = reader["MiscellaneousExpense"].ToString(),
                MiscellaneousCost = Convert.IsDBNull(reader["MiscellaneousCost"]) ? null : (decimal?)reader["MiscellaneousCost"],
            };
        }

        /// <summary>
        /// Filters by the detail id instead of the parent id. If no row matches, an empty model is
        /// returned; if several rows match, the last one read is kept.
        /// </summary>
        public async Task<EmployeePettyExpenseDetailModel> GetEmployeePettyExpenseDetailDetails(int pettyExpenseDetailId)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand($"udspEmployeePettyExpenseDetailSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@PettyExpenseDetailId", pettyExpenseDetailId));

                    var response = new EmployeePettyExpenseDetailModel();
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
        /// Maps the same columns with the same casts as MapToList but produces the model type, so
        /// both mappers need the same edits when a column changes.
        /// </summary>
        private EmployeePettyExpenseDetailModel MapToDetail(SqlDataReader reader)
        {
            return new EmployeePettyExpenseDetailModel
            {
                PettyExpenseDetailId = (int)reader["PettyExpenseDetailId"],
                PettyExpenseId = (int)reader["PettyExpenseId"],
                TravelFrom = reader["TravelFrom"].ToString(),
                TravelTo = reader["TravelTo"].ToString(),
                ModeOfTravel = reader["ModeOfTravel"].ToString(),
                Cost = (decimal)reader["Cost"],
                MiscellaneousExpense = reader["MiscellaneousExpense"].ToString(),
                MiscellaneousCost = Convert.IsDBNull(reader["MiscellaneousCost"]) ? null : (decimal?)reader["MiscellaneousCost"],
            };
        }

        /// <summary>
        /// Sends every DTO field except PettyExpenseDetailId, including AllowanceType and
        /// TotalExpense, which neither read mapper fills in.
        /// </summary>
        public async Task InsertEmployeePettyExpenseDetail(EmployeePettyExpenseDetailDto objEmployeePettyExpenseDetail)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand($"udspEmployeePettyExpenseDetailInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@PettyExpenseId", objEmployeePettyExpenseDetail.PettyExpenseId));
                    cmd.Parameters.Add(new SqlParameter("@TravelFrom", objEmployeePettyExpenseDetail.TravelFrom));
                    cmd.Parameters.Add(new SqlParameter("@TravelTo", objEmployeePettyExpenseDetail.TravelTo));
                    cmd.Parameters.Add(new SqlParameter("@ModeOfTravel", objEmployeePettyExpenseDetail.ModeOfTravel));
                    cmd.Parameters.Add(new SqlParameter("@Cost", objEmployeePettyExpenseDetail.Cost));
                    cmd.Parameters.Add(new SqlParameter("@MiscellaneousExpense", objEmployeePettyExpenseDetail.MiscellaneousExpense));
                    // The object cast lets ?? replace a null with DBNull.Value, so a missing
                    // miscellaneous cost is stored as SQL NULL.
                    cmd.Parameters.Add(new SqlParameter("@MiscellaneousCost", (object)objEmployeePettyExpenseDetail.MiscellaneousCost ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@AllowanceType", objEmployeePettyExpenseDetail.AllowanceType));
                    cmd.Parameters.Add(new SqlParameter("@TotalExpense", objEmployeePettyExpenseDetail.TotalExpense));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        public async Task UpdateEmployeePettyExpenseDetail(EmployeePettyExpenseDetailDto objEmployeePettyExpenseDetail)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand($"udspEmployeePettyExpenseDetailUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@PettyExpenseDetailId", objEmployeePettyExpenseDetail.PettyExpenseDetailId));
                    cmd.Parameters.Add(new SqlParameter("@PettyExpenseId", objEmployeePettyExpenseDetail.PettyExpenseId));
                    cmd.Parameters.Add(new SqlParameter("@TravelFrom", objEmployeePettyExpenseDetail.TravelFrom));
                    cmd.Parameters.Add(new SqlParameter("@TravelTo", objEmployeePettyExpenseDetail.TravelTo));
                    cmd.Parameters.Add(new SqlParameter("@ModeOfTravel", objEmployeePettyExpenseDetail.ModeOfTravel));
                    cmd.Parameters.Add(new SqlParameter("@Cost", objEmployeePettyExpenseDetail.Cost));
                    cmd.Parameters.Add(new SqlParameter("@MiscellaneousExpense", objEmployeePettyExpenseDetail.MiscellaneousExpense));
                    cmd.Parameters.Add(new SqlParameter("@MiscellaneousCost", objEmployeePettyExpenseDetail.MiscellaneousCost));
                    cmd.Parameters.Add(new SqlParameter("@TotalExpense", objEmployeePettyExpenseDetail.TotalExpense));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Deletes a single line by its id; the affected-row count is discarded, so an unknown id
        /// passes silently.
        /// </summary>
        public async Task DeleteEmployeePettyExpenseDetail(int pettyExpenseDetailId)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand($"udspEmployeePettyExpenseDetailDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@PettyExpenseDetailId", pettyExpenseDetailId));
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

    }
}
