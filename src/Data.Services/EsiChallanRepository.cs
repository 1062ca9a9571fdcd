/*
 * Reads ESI challan report rows for one company and attendance month and year, optionally narrowed
 * by state, district, zone and sub-zone, through a stored procedure. EmployeeReportDetailsAsync
 * sends the filter model's values as parameters and maps every returned row with MapToValue.
 * Nothing is caught here, so connection, procedure and cast errors reach the caller as exceptions.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using System.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using System.Data;

namespace TordaVan.Api.Data.Services
{
    public class EsiChallanRepository : IEsiChallanRepository
    {
        private readonly string _connectionString;
        public EsiChallanRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        public async Task<List<EsiChallanModel>> EmployeeReportDetailsAsync(EmployeeReportGetModel EmployeeReportGet)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspEsiChallanReportListSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", EmployeeReportGet.CompanyId));
                    cmd.Parameters.Add(new SqlParameter("@Month", EmployeeReportGet.AttendanceMonth));
                    cmd.Parameters.Add(new SqlParameter("@Year", EmployeeReportGet.AttendanceYear));
                    cmd.Parameters.Add(new SqlParameter("@StateId", EmployeeReportGet.StateId));
                    cmd.Parameters.Add(new SqlParameter("@DistrictId", EmployeeReportGet.DistrictId));
                    cmd.Parameters.Add(new SqlParameter("@ZoneId", EmployeeReportGet.ZoneId));
                    cmd.Parameters.Add(new SqlParameter("@SubZoneId", EmployeeReportGet.SubZoneId));
                    cmd.CommandType = CommandType.StoredProcedure;
                    List<EsiChallanModel> response = new List<EsiChallanModel>();
                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            response.Add(MapToValue(reader));
                        }

                    }
                    // When no rows match, this returns an empty list, not null.
                    return response;
                }
            }
        }

        /// <summary>
        /// Columns are looked up by name, so a renamed or missing column in the procedure's result
        /// throws IndexOutOfRangeException.
        /// </summary>
        private EsiChallanModel MapToValue(SqlDataReader reader)
        {
            return new EsiChallanModel()
            {
                IpNumber = reader["IpNumber"].ToString(),
                IpName = reader["IpName"].ToString(),
                NoOfPaidDays = (int)reader["NoOfPaidDays"],
                TotalMonthlyWages = (int)reader["TotalMonthlyWages"],
                Reason = reader["Reason"].ToString(),
                LastWorkingDay = reader["LastWorkingDay"].ToString()
            };
        }
    }
}
