/*
 * Reads the payment lines of one employee advance by running a stored procedure with the advance
 * id and turning each returned row into a model. GetAll opens its own connection on each call,
 * streams the rows through a reader and hands each row to MapToList. The connection string read at
 * construction is the only state the methods share.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class EmployeeAdvanceDetailRepository : IEmployeeAdvanceDetailRepository
    {
        private readonly string _connectionString;
        public EmployeeAdvanceDetailRepository(IConfiguration configuration)
        {
            // The null-forgiving operator only silences the compiler, so a missing
            // "DefaultConnection" entry is not caught here and surfaces later, when a connection
            // built from it is opened.
            _connectionString = configuration.GetConnectionString("DefaultConnection")!;
        }

        public async Task<List<EmployeeAdvanceDetailModel>> GetAll(int employeeAdvanceId)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (var cmd = new SqlCommand("udspEmployeeAdvanceDetailSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@EmployeeAdvanceId", employeeAdvanceId));
                    List<EmployeeAdvanceDetailModel> response = new List<EmployeeAdvanceDetailModel>();
                    await sql.OpenAsync();
                    using (var reader = await cmd.ExecuteReaderAsync())
                    {
                        // An advance with no detail rows yields an empty list rather than null,
                        // and database errors reach the caller because nothing here catches them.
                        while (await reader.ReadAsync())
                        {
                            response.Add(MapToList(reader));
                        }
                    }

                    return response;
                }
            }
        }

        private EmployeeAdvanceDetailModel MapToList(SqlDataReader reader)
        {
            // PaidAmount and PaidDate become null when the column holds DBNull, but a DBNull
            // EmployeeAdvanceDetailId would make the int cast throw.
            EmployeeAdvanceDetailModel response = new EmployeeAdvanceDetailModel
            {
                EmployeeAdvanceDetailId = (int)reader["EmployeeAdvanceDetailId"],
                PaidAmount = Convert.IsDBNull(reader["PaidAmount"]) ? null : (decimal?)reader["PaidAmount"],
                PaidDate = Convert.IsDBNull(reader["PaidDate"]) ? null : (DateTime?)reader["PaidDate"]
            };


            return response;
        }
    }
}
