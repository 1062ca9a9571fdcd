/*
 * Runs the stored procedure udspPTaxReportSelect with seven filter values and returns the rows as
 * a list of PTaxReportDto wrapped in a ResultMessage. PTaxReportList builds the command and reads
 * every row. It passes each row to MapToPTaxReport, then puts the list in the message body. Any
 * exception raised while opening, reading or mapping is caught and returned as a Fail result
 * carrying only the exception message, so callers check StatusCode instead of catching errors. The
 * only state kept between calls is the connection string.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class PTaxReportRepository : IPTaxReportRepository
    {
        private readonly string _connectionString;
        /// <summary>
        /// Reads the "DefaultConnection" connection string once. Each query later opens and
        /// disposes its own connection with it.
        /// </summary>
        public PTaxReportRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// The result is never thrown: it is Success with the row list, or Fail with an error text.
        /// </summary>
        public async Task<ResultMessage> PTaxReportList(int companyId, int stateId, int siteId, int workOrderId, string reportType, int reportMonth, int reportYear)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspPTaxReportSelect", sql))
                {
                    // The procedure receives all seven parameters on every call, bound by name, so
                    // their order in the collection does not matter.
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));
                    cmd.Parameters.Add(new SqlParameter("@StateId", stateId));
                    cmd.Parameters.Add(new SqlParameter("@SiteId", siteId));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", workOrderId));
                    cmd.Parameters.Add(new SqlParameter("@ReportType", reportType));
                    cmd.Parameters.Add(new SqlParameter("@ReportMonth", reportMonth));
                    cmd.Parameters.Add(new SqlParameter("@ReportYear", reportYear));

                    List<PTaxReportDto> response = new List<PTaxReportDto>();
                    // The try starts before OpenAsync and wraps the mapping loop, so a connection
                    // failure, a procedure error or a cast that fails in MapToPTaxReport all
                    // become a Fail result.
                    try
                    {

                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                response.Add(MapToPTaxReport(reader));
                            }
                        }
                       
                        // A run where no row matches still reaches here with an empty list, so
                        // callers get Success with an empty body.
                        if (response != null)
                        {
                            var _responseMessage = new ResultMessage
                            {
                                StatusCode = MessageStatus.Success,
                                MessageBody = response
                            };
                            
                            return _responseMessage;
                        }
                        else
                        {
                            var _responseMessage = new ResultMessage
                            {
                                StatusCode = MessageStatus.NoRecordFound,
                                MessageBody = MessageStatus.NoRecordFound
                            };
                            return _responseMessage;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Only ex.Message goes back to the caller; the exception type and stack
                        // trace are not kept.
                        var _responseMessage = new ResultMessage
                        {
                            StatusCode = MessageStatus.Fail,
                            MessageBody = ex.Message
                        };
                        return _responseMessage;
                    }
                }
            }
        }
        /// <summary>
        /// SlNo is unboxed as long, so the column must arrive as a 64-bit integer or the cast
        /// throws. Text columns go through ToString, which turns a database NULL into an empty
        /// string. The two amounts are checked for DBNull first so a NULL stays null instead of
        /// failing the decimal cast.
        /// </summary>
        private PTaxReportDto MapToPTaxReport(SqlDataReader reader)
        {
            return new PTaxReportDto
            {
                SlNo = (long)reader["SlNo"],
                EmployeeCode = reader["EmployeeCode"].ToString()!,
                EmployeeName = reader["EmployeeName"].ToString()!,
                CompanyName = reader["CompanyName"].ToString()!,
                SiteName = reader["SiteName"].ToString()!,
                TotalEarning = Convert.IsDBNull(reader["TotalEarning"]) ? null : (decimal?)reader["TotalEarning"],
                ProfessionalTaxAmount = Convert.IsDBNull(reader["ProfessionalTaxAmount"]) ? null : (decimal?)reader["ProfessionalTaxAmount"]

            };
        }
    }
}
