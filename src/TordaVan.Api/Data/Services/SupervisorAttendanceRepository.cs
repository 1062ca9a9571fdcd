/*
 * Stores and lists supervisor attendance entries through two stored procedures, each call opening
 * its own SqlConnection from the configured DefaultConnection string. GetAll reads every row and
 * maps it with MapToValue. InsertSupervisorAttendanceAsync sends one entry's employee, visit time
 * and allowances. Neither method catches exceptions, so database and mapping errors reach the
 * caller directly rather than being wrapped in a ResultMessage.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class SupervisorAttendanceRepository : ISupervisorAttendanceRepository
    {

        private readonly string _connectionString;

        public SupervisorAttendanceRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection")!;

        }

        /// <summary>
        /// Returns all rows the procedure yields, with no filter. An empty result gives an empty
        /// list, never null.
        /// </summary>
        public async Task<List<SupervisorAttendanceModel>> GetAll()
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspSupervisorAttandanceSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    List<SupervisorAttendanceModel> response = new List<SupervisorAttendanceModel>();
                    await sql.OpenAsync();

                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            response.Add(MapToValue(reader));
                        }
                    }
                    return response;
                }
            }

        }

        /// <summary>
        /// Inserts one entry and returns once the procedure finishes. The affected row count is
        /// discarded, so success is signalled only by the absence of an exception.
        /// </summary>
        public async Task InsertSupervisorAttendanceAsync(SupervisorAttendanceModel objSupervisorAttandance)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udSpSupervisorAttandanceInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@EmployeeId", objSupervisorAttandance.EmployeeId));
                    cmd.Parameters.Add(new SqlParameter("@VisitTime", objSupervisorAttandance.VisitTime));
                    cmd.Parameters.Add(new SqlParameter("@TravelAllowance", objSupervisorAttandance.TravelAllowance));
                    cmd.Parameters.Add(new SqlParameter("@MiscellaneousAllowance", objSupervisorAttandance.MiscellaneousAllowance));



                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();


                }
            }
        }

        /// <summary>
        /// EmployeeId and VisitTime are cast directly and throw InvalidCastException on DBNull.
        /// Both allowances are read as text via ToString, so DBNull becomes an empty string.
        /// </summary>
        private SupervisorAttendanceModel MapToValue(SqlDataReader reader)
        {
            return new SupervisorAttendanceModel()
            {
                EmployeeId = (int)reader["EmployeeId"],
                VisitTime = (DateTime)reader["VisitTime"],
                TravelAllowance = reader["TravelAllowance"].ToString(),
                MiscellaneousAllowance = reader["MiscellaneousAllowance"].ToString(),

            };
        }
    }
}
