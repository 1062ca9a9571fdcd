/*
 * Produces a professional tax deduction report for one company and date range. It runs a stored
 * procedure and maps each row, through MapToValue, to an earning month and year with total
 * earnings and the tax amount. The constructor keeps only the connection string, and each call
 * opens and disposes its own connection. Both rows and errors come back inside a ResultMessage.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class PTaxTotalAmountDeductedReportRepository : IPTaxTotalAmountDeductedReportRepository
    {
        private readonly string _connectionString;
        public PTaxTotalAmountDeductedReportRepository(IConfiguration configuration)
        {
            // If the DefaultConnection entry is missing, this stores null, and nothing fails until
            // a connection is opened inside the report call.
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        public async Task<ResultMessage> PTaxTotalAmountDeductedReportList(int companyId, DateTime fromDate, DateTime toDate)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspPTaxTotalAmountDeductedReportSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));
                    cmd.Parameters.Add(new SqlParameter("@FromDate", fromDate));
                    cmd.Parameters.Add(new SqlParameter("@ToDate", toDate));

                    // The list is created before the try, so a procedure that returns no rows
                    // still yields Success with an empty list.
                    var response = new List<PTaxTotalAmountDeductedReportDto>();
                    // Opening, executing and reading all sit inside this try. Connection errors
                    // and cast failures in MapToValue therefore come back as Fail carrying only
                    // ex.Message, instead of being thrown.
                    try
                    {
                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                response.Add(MapToValue(reader));
                            }
                        }
                        return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response };
                    }
                    catch (Exception ex)
                    {
                        return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }
        }

        /// <summary>
        /// These are direct unboxing casts, so each column must be non-NULL and exactly SQL int or
        /// decimal. A NULL or a bigint value throws InvalidCastException, which the caller's catch
        /// turns into Fail.
        /// </summary>
        private PTaxTotalAmountDeductedReportDto MapToValue(SqlDataReader reader)
        {
            return new PTaxTotalAmountDeductedReportDto
            {
                EarningMonth = (int)reader["EarningMonth"],
                EarningYear = (int)reader["EarningYear"],
                TotalEarning = (decimal)reader["TotalEarning"],
                ProfessionalTaxAmount = (decimal)reader["ProfessionalTaxAmount"]
            };
        }
    }
}
