/*
 * Fetches employee allocation report rows for a work order and designation through a stored
 * procedure and wraps the outcome in a ResultMessage instead of returning raw data or throwing.
 * EmployeeAllocationReportList opens a connection, reads every row into a list through
 * MapToEmployeeAllocationReport and reports Success with that list as the message body. Any
 * exception raised while opening, executing or mapping is caught and turned into a Fail status
 * that carries the exception text. Each call uses its own connection, built from the connection
 * string stored at construction.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class EmployeeAllocationReportRepository : IEmployeeAllocationReportRepository
    {
        private readonly string _connectionString;
        public EmployeeAllocationReportRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection")!;
        }

        public async Task<ResultMessage> EmployeeAllocationReportList(int workOrderId, int designationId)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (var cmd = new SqlCommand("udspEmployeeAllocationReportSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", workOrderId));
                    cmd.Parameters.Add(new SqlParameter("@DesignationId", designationId));
                    List<EmployeeAllocationReportDto> response = new List<EmployeeAllocationReportDto>();
                    // Opening the connection sits inside the try, so connection failures also come
                    // back as a Fail result rather than as an exception.
                    try
                    {
                        await sql.OpenAsync();
                        using (var reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                response.Add(MapToEmployeeAllocationReport(reader));
                            }
                        }

                        if (response != null)
                        {
                            // An empty list still counts as success, so when nothing matches,
                            // callers see Success with zero rows.
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response };
                        }
                        else
                        {
                            return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception ex)
                    {
                        // Only the exception message is returned, so callers get a Fail status and
                        // its text but not the exception type or stack trace.
                        return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }
        }
        /// <summary>
        /// Columns are read by name, so the procedure must return every listed column, and a
        /// missing one throws IndexOutOfRangeException, which the caller's catch turns into Fail.
        /// ToDate is the only column checked for DBNull. The int and FromDate casts throw on
        /// DBNull, while string columns holding DBNull become empty strings through ToString.
        /// </summary>
        private EmployeeAllocationReportDto MapToEmployeeAllocationReport(SqlDataReader reader)
        {
            EmployeeAllocationReportDto response = new EmployeeAllocationReportDto
            {
                CompanyId = (int)reader["CompanyId"],
                AllocationId = (int)reader["AllocationId"],
                EmployeeId = (int)reader["EmployeeId"],
                SiteId = (int)reader["SiteId"],
                FromDate = (DateTime)reader["FromDate"],
                ToDate = Convert.IsDBNull(reader["ToDate"]) ? null : (DateTime?)reader["ToDate"],
                WorkOrderId = (int)reader["WorkOrderId"],
                Shift = reader["Shift"].ToString()!,
                FromDateString = reader["FromDateString"].ToString()!,
                ToDateString = reader["ToDateString"].ToString()!,
                EmployeeName = reader["EmployeeName"].ToString()!,
                SiteName = reader["SiteName"].ToString()!,
                WorkOrderNo = reader["WorkOrderNo"].ToString()!,
                PartyName = reader["PartyName"].ToString()!,
                CompanyName = reader["CompanyName"].ToString()!,
                NumberOfEmployees = (int)reader["NumberOfEmployees"],
                DesignationId = (int)reader["DesignationId"],
                DesignationName = reader["DesignationName"].ToString()!,
                EmployeeStatus = reader["EmployeeStatus"].ToString()!,
                DateOfJoiningString = reader["DateOfJoiningString"].ToString()!,
                TransferFromSite = reader["TransferFromSite"].ToString()!,
                TransferToSite = reader["TransferToSite"].ToString()!,
                TransferDateString = reader["TransferDateString"].ToString()!
            };


            return response;
        }
    }
}
