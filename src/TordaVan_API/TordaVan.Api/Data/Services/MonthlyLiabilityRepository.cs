using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class MonthlyLiabilityRepository : IMonthlyLiabilityRepository
    {
        /// <summary>
        /// Private readonly field to store the database connection string loaded from configuration.
        /// </summary>
        private readonly string _connectionString;

        /// <summary>
        /// Initializes a new instance of MonthlyLiabilityRepository class.
        /// </summary>
        /// <param name="configuration">IConfiguration containing application settings.</param>
        public MonthlyLiabilityRepository(IConfiguration configuration)
        {
            //Load the connection string from configuration and assign to _connectionString.
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// Retrieves details to be displayed in the MonthlyLiability Form.
        /// </summary>
        /// <param name="companyId">CompanyId</param>
        /// <returns>A task that returns a ResultMessage object containing the search results</returns>
        public async Task<ResultMessage> MonthlyLiabilityList(int companyId, int month, int year)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                //Creates a command object and specify that is a stored procedure
                using (SqlCommand cmd = new SqlCommand("udspMonthlyLiabilitiesListSelect", sql))
                {
                    //Specify command type as stored procedure.
                    cmd.CommandType = CommandType.StoredProcedure;

                    //Adding parameters
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));
                    cmd.Parameters.Add(new SqlParameter("@Month", month));
                    cmd.Parameters.Add(new SqlParameter("@Year", year));

                    //Stores the details as a list, to pass it to user interface
                    List<MonthlyLiabilityDto> response = new List<MonthlyLiabilityDto>();
                    try
                    {
                        //Opens the connection to the database
                        await sql.OpenAsync();

                        //Executes the command and returns the result as a SqlDataReader.
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            //Loops through each row returned by the database and map it into MonthlyLiabilityDto object and add it to response list.
                            while (await reader.ReadAsync())
                            {
                                response.Add(MapToMonthlyLiability(reader));
                            }
                        }
                        if (response != null)
                        {
                            //return a ResultMessage with the results 
                            return new ResultMessage
                            {
                                StatusCode = MessageStatus.Success,
                                MessageBody = response

                            };
                        }
                        return new ResultMessage
                        {
                            StatusCode = MessageStatus.NoRecordFound,
                            MessageBody = MessageStatus.NoRecordFound
                        };
                    }

                    catch (Exception ex)
                    {
                        //Return the exceptions 
                        return new ResultMessage
                        {
                            StatusCode = MessageStatus.Fail,
                            MessageBody = ex.Message
                        };
                    }
                }
            }
        }
        private MonthlyLiabilityDto MapToMonthlyLiability(SqlDataReader reader)
        {

            return new MonthlyLiabilityDto
            {
                SlNo = Convert.IsDBNull(reader["SlNo"]) ? (long?)null : (long?)reader["SlNo"],
                SiteCode = reader["SiteCode"].ToString(),
                SiteName = reader["SiteName"].ToString(),
                WagesPf = (decimal?)reader["WagesPf"],
                EmployeePf = (decimal?)reader["EmployeePf"],
                EmployerPf = (decimal?)reader["EmployerPf"],
                EmployerPs = (decimal?)reader["EmployerPs"],
                PfCon = (decimal?)reader["PfCon"],
                WagesEsi = (decimal?)reader["WagesEsi"],
                OtAmount = (decimal?)reader["OtAmount"],
                EmployeeEsi = (decimal?)reader["EmployeeEsi"],
                EmployerEsi = (decimal?)reader["EmployerEsi"],
                EsiCon = (decimal?)reader["EsiCon"],
                WagesPTax = (decimal?)reader["WagesPTax"],
                PTax = (decimal?)reader["PTax"],
                EmployeeLwf = (decimal?)reader["EmployeeLwf"],
                EmployerLwf = (decimal?)reader["EmployerLwf"],
                Lwf = (decimal?)reader["Lwf"],
                TotalLiabilities = (decimal?)reader["TotalLiabilities"],
                CompanyName = reader["CompanyName"].ToString()
            };
        }
    }
}
