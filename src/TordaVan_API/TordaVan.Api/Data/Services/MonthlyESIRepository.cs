using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    /// <summary>
    /// Service class responsible for retrieving employee state insurance monthly report data 
    /// </summary>
    public class MonthlyESIRepository : IMonthlyESIRepository
    {
        /// <summary>
        /// Private readonly field to store the database connection string loaded from configuration.
        /// </summary>
        private readonly string _connectionString;

        /// <summary>
        /// Initializes a new instance of the MonthlyESIRepository class.
        /// </summary>
        /// <param name="configuration">IConfiguration containing application settings.</param>
        public MonthlyESIRepository(IConfiguration configuration)
        {
            //Load the connection string from configuration and assign to _connectionString.
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// Retrieves ESI details monthly report details based on the provided filter criteria.
        /// </summary>
        /// <param name="EmployeeReportGet">An EmployeeReportGetDto object containing filter values .</param>
        /// <returns>A task that returns a list of MonthlyESIDto objects containing the ESI monthly report</returns>
        public async Task<List<MonthlyESIDto>> EmployeeReportDetailsAsync(EmployeeReportGetDto EmployeeReportGet)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                //Creates a command object and specify that is a stored procedure
                using (SqlCommand cmd = new SqlCommand("udspMonthlyESISelect", sql))
                {
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", EmployeeReportGet.CompanyId));
                    cmd.Parameters.Add(new SqlParameter("@Month", EmployeeReportGet.AttendanceMonth));
                    cmd.Parameters.Add(new SqlParameter("@Year", EmployeeReportGet.AttendanceYear));
                    cmd.Parameters.Add(new SqlParameter("@StateId", EmployeeReportGet.StateId));
                    cmd.Parameters.Add(new SqlParameter("@ZoneId", EmployeeReportGet.ZoneId));
                    cmd.Parameters.Add(new SqlParameter("@SubZoneId", EmployeeReportGet.SubZoneId));

                    //Specify command type as stored procedure.
                    cmd.CommandType = CommandType.StoredProcedure;

                    //Initializes a list to hold the mapped displayed result
                    List<MonthlyESIDto> response = new List<MonthlyESIDto>();

                    //Opens the connection to the database
                    await sql.OpenAsync();

                    //Executes the command and returns the result as a SqlDataReader.
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        //Loops through each row returned by the database and map it into MonthlyESIDto object and add it to response list.
                        while (await reader.ReadAsync())
                        {
                            response.Add(MapToValue(reader));
                        }
                    }
                    return response;

                }
            }
        }

        private MonthlyESIDto MapToValue(SqlDataReader reader)
        {
            return new MonthlyESIDto()
            {

                SrlNo = (long)reader["SrlNo"],
                InsuranceNumber = reader["InsuranceNumber"].ToString(),
                InsuranceName = reader["InsuranceName"].ToString(),
                NoOfWagesPaid = (decimal)reader["NoOfWagesPaid"],
                TotalAmountWagesPaid = (int)reader["TotalAmountWagesPaid"],
                EmployeeConDeduction = (decimal)reader["EmployeeConDeduction"],
                AverageDailyWages = reader["AverageDailyWages"].ToString(),
                StillWorking = reader["StillWorking"].ToString(),
                NewIMP = reader["NewIMP"].ToString(),
                Remarks = reader["Remarks"].ToString()
            };
        }
    }
}
