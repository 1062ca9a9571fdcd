/*
 * Fetches a leave listing for one company, party, site and work order from a stored procedure and
 * wraps it in a ResultMessage. MapToLeaveSheet maps the rows one at a time. An exception while
 * opening the connection, executing the procedure or mapping a row is caught and returned as a
 * Fail message carrying the exception text, rather than being thrown.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using System.Data;
using System.Data.SqlClient;
 

namespace TordaVan.Api.Data.Services
{
    public class LeaveListRepository : ILeaveListRepository
    {
        private readonly string _connectionString;
        public LeaveListRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");

        }

        /// <summary>
        /// All four identifiers are passed to the procedure as given, so any filtering on them
        /// happens there.
        /// </summary>
        public async Task<ResultMessage> LeaveList(int companyId, int partyId, int siteId, int workOrderId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using SqlCommand cmd = new SqlCommand("udspLeaveList", sql);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));
                cmd.Parameters.Add(new SqlParameter("@PartyId", partyId));
                cmd.Parameters.Add(new SqlParameter("@SiteId", siteId));
                cmd.Parameters.Add(new SqlParameter("@WorkOrderId", workOrderId));

                // The list exists before the query runs, so a call that reads no rows returns a
                // Success message whose body is an empty list.
                List<LeaveListDto> response = new List<LeaveListDto>();
                try
                {
                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            response.Add(MapToLeaveSheet(reader));

                        }

                    }
                    if (response != null)
                    {
                        return new ResultMessage()
                        {
                            StatusCode = MessageStatus.Success,
                            MessageBody = response
                        };
                    }
                    {
                        return new ResultMessage()
                        {
                            StatusCode = MessageStatus.NoRecordFound,
                            MessageBody = MessageStatus.NoRecordFound
                        };
                    }

                }
                catch (Exception ex)
                {
                    // Parameters are built before the try block, but opening, executing and
                    // mapping happen inside it. A failed connection or a bad cast therefore ends
                    // here with StatusCode Fail and only the message text as the body.
                    return new ResultMessage()
                    {
                        StatusCode = MessageStatus.Fail,
                        MessageBody = ex.Message
                    };
                }

            }
        }


        /// <summary>
        /// SrlNo is unboxed as long, so that column must be a bigint, and a DBNull there throws. A
        /// DBNull in the code or name column becomes an empty string. Each amount becomes null on
        /// DBNull and must otherwise be a decimal: a DBNull LeaveAmount gives null, while 1250.50
        /// stays 1250.50.
        /// </summary>
        private LeaveListDto MapToLeaveSheet(SqlDataReader reader)
        {
            return new LeaveListDto()
            {
                SrlNo= (long)reader["SrlNo"],
                EmployeeCode = reader["EmployeeCode"].ToString(),
                EmployeeName = reader["EmployeeName"].ToString(),
                TotalEarning = reader["TotalEarning"] == DBNull.Value
                            ? null
                            : (decimal?)reader["TotalEarning"],
                LeaveAmount = reader["LeaveAmount"] == DBNull.Value
                            ? null
                            : (decimal?)reader["LeaveAmount"]
            };
        }
    }
}
