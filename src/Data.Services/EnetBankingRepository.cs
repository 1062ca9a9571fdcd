/*
 * Runs a stored procedure that lists employee bank-payment rows for one report type, company,
 * party, site, work order, month and year, and wraps the result in a ResultMessage instead of
 * throwing. EnetBankingList builds the command, reads every row and hands each one to
 * MapToEnetBanking, which copies the columns into an EnetBankingDto by name. The only state kept
 * between calls is the connection string, and each call opens and disposes its own connection.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using Microsoft.AspNetCore.Mvc;
using System.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using System.Data;

namespace TordaVan.Api.Data.Services
{
    public class EnetBankingRepository : IEnetBankingRepository
    {
        private readonly string _connectionString;
        public EnetBankingRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// All seven arguments go to the procedure unchanged, so any filtering or defaulting, for
        /// example what a zero id means, is decided in the database. Errors raised while opening,
        /// reading or mapping are caught and reported as Fail rather than thrown.
        /// </summary>
        public async Task<ResultMessage> EnetBankingList(string reportType, int companyId, int partyId, int siteId, int workOrderId, int month, int year)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspEnetBankingList", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@ReportType", reportType));
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));
                    cmd.Parameters.Add(new SqlParameter("@PartyId", partyId));
                    cmd.Parameters.Add(new SqlParameter("@SiteId", siteId));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", workOrderId));
                    cmd.Parameters.Add(new SqlParameter("@Month", month));
                    cmd.Parameters.Add(new SqlParameter("@Year", year));

                    // If the procedure returns no rows, this list stays empty and is still
                    // returned under Success.
                    List<EnetBankingDto> response = new List<EnetBankingDto>();

                    try
                    {
                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                // Each row is mapped while the reader is positioned on it, so the
                                // mapper must read only the current row and must not advance the
                                // reader.
                                response.Add(MapToEnetBanking(reader));
                            }
                        }
                        if (response != null)
                        {
                            return new ResultMessage
                            {
                                StatusCode = MessageStatus.Success,
                                MessageBody = response
                            };
                        }
                        else
                        {
                            return new ResultMessage
                            {
                                StatusCode = MessageStatus.NoRecordFound,
                                MessageBody = MessageStatus.NoRecordFound
                            };
                        }
                    }
                    catch (Exception ex)
                    {
                        // Only the exception message reaches the caller, so the exception type and
                        // stack are not passed on.
                        return new ResultMessage
                        {
                            StatusCode = MessageStatus.Fail,
                            MessageBody = ex.Message
                        };
                    }
                }
            }
        }

        private EnetBankingDto MapToEnetBanking(SqlDataReader reader)
        {
            EnetBankingDto dt = new EnetBankingDto();
            dt.EmployeeCode = reader["EmployeeCode"].ToString();
            dt.EmployeeName = reader["EmployeeName"].ToString();
            dt.BankAccountNumber = reader["BankAccountNumber"].ToString();
            // The unboxing casts require decimal columns with non-NULL values. A NULL or a
            // different numeric type throws InvalidCastException, which the caller then sees as
            // Fail, while the string columns turn NULL into an empty string.
            dt.TotalEarning = (decimal)reader["TotalEarning"];
            dt.TotalDeduction = (decimal)reader["TotalDeduction"];
            // The payable amount stays as text, unlike the two totals above it, so its format is
            // whatever the procedure returns.
            dt.TotalPaybleAmount = reader["TotalPaybleAmount"].ToString();
            dt.BankIfscCode = reader["BankIfscCode"].ToString();
            dt.BankName = reader["BankName"].ToString();
            dt.BranchCode = reader["BranchCode"].ToString();
            dt.EmailId = reader["EmailId"].ToString();
            dt.TransactionType = reader["TransactionType"].ToString();
            dt.ChqDate = reader["ChqDate"].ToString();
            dt.BeneBankBranchName= reader["BeneBankBranchName"].ToString();
            return dt;
        }
    }
}
