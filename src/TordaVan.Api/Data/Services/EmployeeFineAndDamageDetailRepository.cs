/*
 * Loads the detail rows of one fine-and-damage entry from SQL Server. GetAll opens a fresh
 * connection and runs the detail select procedure with the entry id. It maps each returned row
 * through MapToList into a list, which is empty rather than null when nothing matches.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class EmployeeFineAndDamageDetailRepository : IEmployeeFineAndDamageDetailRepository
    {
        private readonly string _connectionString;
        public EmployeeFineAndDamageDetailRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        public async Task<List<EmployeeFineAndDamageDetailModel>> GetAll(int fineAndDamageId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspEmployeeFineAndDamageDetailSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@FineAndDamageId", fineAndDamageId));

                    List<EmployeeFineAndDamageDetailModel> response = new List<EmployeeFineAndDamageDetailModel>();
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
        /// Reads only the detail id, paid amount and paid date. The id is unboxed directly and
        /// throws on a database null, while the amount and date become null when their column is
        /// null.
        /// </summary>
        private EmployeeFineAndDamageDetailModel MapToList(SqlDataReader reader)
        {
            var EmployeeFineAndDamageDetails = new EmployeeFineAndDamageDetailModel()
            {
                FineAndDamageDetailId = (int)reader["FineAndDamageDetailId"],
                PaidAmount = Convert.IsDBNull(reader["PaidAmount"]) ? null : (decimal?)reader["PaidAmount"],
                PaidDate = Convert.IsDBNull(reader["PaidDate"]) ? null : (DateTime?)reader["PaidDate"],
            };

            return EmployeeFineAndDamageDetails;
        }
    }
}
