/*
 * Reads an employee's leave-balance rows from SQL Server through the stored procedure and turns
 * each row into a DTO. The connection string is read once from configuration when the repository
 * is built. Each call opens its own connection, passes the employee id and maps the rows in reader
 * order through the private mapper.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using System.Data.SqlClient;
using System.Data;

namespace TordaVan.Api.Data.Services
{
    public class EmployeeLeaveBalanceRepository : IEmployeeLeaveBalanceRepository
    {
        private readonly string _connectionString;

        public EmployeeLeaveBalanceRepository(IConfiguration configuration)
        {
            // If "DefaultConnection" is missing this stores null, and the error only shows up when
            // a query opens the connection.
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        public async Task<List<EmployeeLeaveBalanceDto>> GetEmployeeLeaveBalance(int employeeId)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand($"udspEmployeeLeaveBalanceSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@EmployeeId", employeeId));

                    // An employee with no rows gets an empty list, never null.
                    var response = new List<EmployeeLeaveBalanceDto>();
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
        /// The int casts throw if a column is DBNull, while a DBNull EmployeeName becomes an empty
        /// string.
        /// </summary>
        private EmployeeLeaveBalanceDto MapToList(SqlDataReader reader)
        {
            return new EmployeeLeaveBalanceDto
            {
                Year = (int)reader["Year"],
                EmployeeId = (int)reader["EmployeeId"],
                PaidLeaveAvailed = (int)reader["PaidLeaveAvailed"],
                SickLeaveAvailed = (int)reader["SickLeaveAvailed"],
                CasualLeaveAvailed = (int)reader["CasualLeaveAvailed"],
                FestivalLeaveAvailed = (int)reader["FestivalLeaveAvailed"],
                EmployeeName = reader["EmployeeName"].ToString(),
            };
        }
    }
}
