/*
 * Builds a report of professional tax slabs with employee counts and tax totals for one company
 * and date range. It runs one stored procedure and maps each row through MapToValue. Only the
 * connection string is kept from configuration, and each call opens a fresh connection. The result
 * is Success with the list, which may be empty, or Fail with the exception message.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class PTaxTotalEmployeeCountSlabReportRepository : IPTaxTotalEmployeeCountSlabReportRepository
    {
        private readonly string _connectionString;
        public PTaxTotalEmployeeCountSlabReportRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        public async Task<ResultMessage> PTaxTotalEmployeeCountSlabReportList(int companyId, DateTime fromDate, DateTime toDate)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspPTaxTotalEmployeeCountSlabReportSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));
                    cmd.Parameters.Add(new SqlParameter("@FromDate", fromDate));
                    cmd.Parameters.Add(new SqlParameter("@ToDate", toDate));

                    var response = new List<PTaxTotalEmployeeCountSlabReportDto>();
                    try
                    {
                        await sql.OpenAsync();
                        // The reader is disposed before the return below. Any failure while
                        // opening, executing or mapping jumps to the catch, so a partly filled
                        // list is never returned.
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
                        // Only the message is passed on. The exception type and stack trace are
                        // dropped, so callers cannot tell SQL errors from cast errors by type.
                        return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }
        }

        /// <summary>
        /// SalaryFrom, SalaryTo, TaxAmount and EmployeeCount are unboxed as int, while
        /// TotalTaxAmount is unboxed as decimal. The result set must deliver exactly those SQL
        /// types: a decimal SalaryFrom, or a NULL in any column, throws InvalidCastException.
        /// </summary>
        private PTaxTotalEmployeeCountSlabReportDto MapToValue(SqlDataReader reader)
        {
            return new PTaxTotalEmployeeCountSlabReportDto
            {
                PtaxSlabId = (int)reader["PtaxSlabId"],
                SalaryFrom = (int)reader["SalaryFrom"],
                SalaryTo = (int)reader["SalaryTo"],
                TaxAmount = (int)reader["TaxAmount"],
                EmployeeCount = (int)reader["EmployeeCount"],
                TotalTaxAmount = (decimal)reader["TotalTaxAmount"]
            };
        }
    }
}
