/*
 * Fetches the provident fund contribution report for one employee over a date range by calling a
 * stored procedure and turning each returned row into a DTO. The public method opens a fresh
 * connection per call, runs the procedure, and hands each row to the private mapper. Every outcome
 * comes back wrapped in a ResultMessage, so no exception reaches the caller.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using Microsoft.Extensions.Configuration;
using Microsoft.IdentityModel.Tokens;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace TordaVan.Api.Data.Services
{
    public class EmployeeWisePfContributionRepository : IEmployeeWisePfContributionRepository
    {
        #region "Fileds"
        /// <summary>
        /// Read once in the constructor and shared by every call, each of which opens and disposes
        /// its own connection.
        /// </summary>
        private readonly string _connectionString;
        #endregion

        #region "Constructor"
        public EmployeeWisePfContributionRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }
        #endregion        

        #region "EmployeeWisePfContributionReportList"
        /// <summary>
        /// The three arguments pass unchanged as stored procedure parameters, so any range or id
        /// checks happen only in the procedure.
        /// </summary>
        public async Task<ResultMessage> EmployeeWisePfContributionReportList(DateTime fromDate, DateTime toDate, int employeeId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspEmployeeWisePfContributionSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@FromDate", fromDate));
                    cmd.Parameters.Add(new SqlParameter("@ToDate", toDate));
                    cmd.Parameters.Add(new SqlParameter("@EmployeeId", employeeId));

                    // Built before the try block so the mapping loop can fill it as rows arrive.
                    List<EmployeeWisePfContributionDto> response = new List<EmployeeWisePfContributionDto>();

                    try
                    {
                        await sql.OpenAsync();

                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                response.Add(MapToEmployeeWisePfContribution(reader));
                            }
                        }


                        // The list is created above and never set to null, so a query with no rows
                        // still returns Success with an empty list.
                        if (response != null)
                        {
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response };
                        }
                        else
                        {
                            return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception exception)
                    {
                        // Covers connection, execution and mapping failures alike, for example a
                        // bad connection string or an unexpected column value, and returns only
                        // the exception message.
                        return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = exception.Message };
                    }
                }
            }
        }
        #endregion

        #region "Maptoreports"
        /// <summary>
        /// Reads columns by name from the current row, so a renamed or missing column throws and is
        /// caught by the caller's handler. The decimal casts throw on a NULL value, while the text
        /// fields use ToString, which does not throw on NULL.
        /// </summary>
        private EmployeeWisePfContributionDto MapToEmployeeWisePfContribution(SqlDataReader reader)
        {
            return new EmployeeWisePfContributionDto
            {
                GrossWages = (decimal)reader["GrossWages"],
                PayableAmount = (decimal)reader["PayableAmount"],
                WorkerEpfShare = (decimal)reader["WorkerEpfShare"],
                Months = reader["Months"].ToString(),
                EmployerEpfShare = (decimal)reader["EmployerEpfShare"],
                EmployerPensionFundShare = (decimal)reader["EmployerPensionFundShare"],
                EmployeeName = reader["EmployeeName"].ToString(),
                CompanyName = reader["CompanyName"].ToString(),
                Uan = reader["Uan"].ToString(),
                FatherName = reader["FatherName"].ToString(),
                Address1 = reader["Address1"].ToString(),
                Address2 = reader["Address2"].ToString(),
                PostOffice = reader["PostOffice"].ToString(),
                PoliceStation = reader["PoliceStation"].ToString(),
                Pincode = reader["Pincode"].ToString(),
                EmployeePfRate = (decimal)reader["EmployeePfRate"],
                FromDateString = reader["FromDateString"].ToString(),
                ToDateString = reader["ToDateString"].ToString()

            };
        }
        #endregion
    }
}
