/*
 * Reads and writes employee allocation rows through SQL Server stored procedures, opening a fresh
 * connection per call from the connection string captured at construction. The two list queries
 * pass each result row through a private mapper into a list of EmployeeAllocationDto, while the
 * detail query keeps only the last row it reads, as an EmployeeAllocationModel. Insert, update and
 * delete copy fields into named parameters and run their procedure without reading any result. No
 * method catches exceptions, so connection, procedure and cast failures reach the caller, and the
 * connection string is the only state shared between calls.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class EmployeeAllocationRepository : IEmployeeAllocationRepository
    {
        /// <summary>
        /// Read once in the constructor and used to build a new SqlConnection in every method, so
        /// no connection outlives a single call.
        /// </summary>
        private readonly string _connectionString;
        public EmployeeAllocationRepository(IConfiguration configuration)
        {
            // If the "DefaultConnection" entry is missing, construction still succeeds and the
            // failure appears only when a method first opens a connection.
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }
        public async Task<List<EmployeeAllocationDto>> GetAll(int companyId)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (var cmd = new SqlCommand("udspEmployeeAllocationSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));

                    var response = new List<EmployeeAllocationDto>();
                    // The connection is opened only after the command and its parameters are
                    // built, and it must be open before ExecuteReaderAsync runs.
                    await sql.OpenAsync();
                    using (var reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            response.Add(MapToList(reader));
                        }
                    }
                    // The reader is already disposed here, but the list is fully filled in memory,
                    // so it stays usable after the connection closes at the end of the using
                    // block.
                    return response;
                }
            }
        }
        /// <summary>
        /// Every column named here must be in the procedure's result set, or the reader's name
        /// indexer throws IndexOutOfRangeException. The int and DateTime unboxing casts throw
        /// InvalidCastException on a database NULL, while the string columns use ToString, so a
        /// NULL there becomes an empty string. ToDate is the only nullable read: a NULL ToDate
        /// yields null, while FromDate must always be present.
        /// </summary>
        private EmployeeAllocationDto MapToList(SqlDataReader reader)
        {
            return new EmployeeAllocationDto()
            {
                AllocationId = (int)reader["AllocationId"],
                CompanyId = (int)reader["CompanyId"],
                EmployeeId = (int)reader["EmployeeId"],
                SiteId = (int)reader["SiteId"],
                DesignationId = (int)reader["DesignationId"],
                WorkOrderId = (int)reader["WorkOrderId"],
                Shift = reader["Shift"].ToString(),
                FromDate = (DateTime)reader["FromDate"],
                ToDate = Convert.IsDBNull(reader["ToDate"]) ? null : (DateTime?)reader["ToDate"],
                EmployeeName = reader["EmployeeName"].ToString(),
                DesignationName = reader["DesignationName"].ToString(),
                SiteName = reader["SiteName"].ToString(),
                WorkOrderNo = reader["WorkOrderNo"].ToString(),
                PartyName = reader["PartyName"].ToString(),
                CompanyName = reader["CompanyName"].ToString(),
                NumberOfEmployees = (int)reader["NumberOfEmployees"],
                FromDateString = reader["FromDateString"].ToString(),
                ToDateString = reader["ToDateString"].ToString(),
                EmployeeStatus = reader["EmployeeStatus"].ToString(),
                DateOfJoiningString = reader["DateOfJoiningString"].ToString(),
                TransferFromSite = reader["TransferFromSite"].ToString(),
                TransferToSite = reader["TransferToSite"].ToString(),
                TransferDateString = reader["TransferDateString"].ToString()
            };
        }
        public async Task<EmployeeAllocationModel> GetEmployeeAllocationDetails(int employeeAllocationId)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (var cmd = new SqlCommand("udspEmployeeAllocationSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@AllocationId", employeeAllocationId));

                    EmployeeAllocationModel response = new EmployeeAllocationModel();
                    await sql.OpenAsync();
                    using (var reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            // Assignment rather than Add: with two matching rows, only the second
                            // is kept.
                            response = MapToDetail(reader);
                        }
                    }
                    return response;
                }
            }
        }
        /// <summary>
        /// Reads just eight columns: the ids, Shift, FromDate and ToDate. It takes no designation
        /// or display names from the row.
        /// </summary>
        private EmployeeAllocationModel MapToDetail(SqlDataReader reader)
        {
            return new EmployeeAllocationModel()
            {
                AllocationId = (int)reader["AllocationId"],
                CompanyId = (int)reader["CompanyId"],
                EmployeeId = (int)reader["EmployeeId"],
                SiteId = (int)reader["SiteId"],
                WorkOrderId = (int)reader["WorkOrderId"],
                Shift = reader["Shift"].ToString(),
                FromDate = (DateTime)reader["FromDate"],
                ToDate = Convert.IsDBNull(reader["ToDate"]) ? null : (DateTime?)reader["ToDate"]
            };
        }
        public async Task InsertEmployeeAllocation(EmployeeAllocationDto objEmployeeAllocation)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (var cmd = new SqlCommand("udspEmployeeAllocationInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@CompanyId", objEmployeeAllocation.CompanyId));
                    cmd.Parameters.Add(new SqlParameter("@EmployeeId", objEmployeeAllocation.EmployeeId));
                    cmd.Parameters.Add(new SqlParameter("@SiteId", objEmployeeAllocation.SiteId));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", objEmployeeAllocation.WorkOrderId));
                    cmd.Parameters.Add(new SqlParameter("@DesignationId", objEmployeeAllocation.DesignationId));
                    cmd.Parameters.Add(new SqlParameter("@Shift", objEmployeeAllocation.Shift));
                    cmd.Parameters.Add(new SqlParameter("@FromDate", objEmployeeAllocation.FromDate));
                    cmd.Parameters.Add(new SqlParameter("@ToDate", objEmployeeAllocation.ToDate));
                    cmd.Parameters.Add(new SqlParameter("@EmployeeSelectionOption", objEmployeeAllocation.EmployeeSelectionOption));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objEmployeeAllocation.UserId));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }
        public async Task UpdateEmployeeAllocation(EmployeeAllocationDto objEmployeeAllocation)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (var cmd = new SqlCommand("udspEmployeeAllocationUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@AllocationId", objEmployeeAllocation.AllocationId));
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", objEmployeeAllocation.CompanyId));
                    cmd.Parameters.Add(new SqlParameter("@EmployeeId", objEmployeeAllocation.EmployeeId));
                    cmd.Parameters.Add(new SqlParameter("@SiteId", objEmployeeAllocation.SiteId));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", objEmployeeAllocation.WorkOrderId));
                    cmd.Parameters.Add(new SqlParameter("@Shift", objEmployeeAllocation.Shift));
                    cmd.Parameters.Add(new SqlParameter("@FromDate", objEmployeeAllocation.FromDate));
                    cmd.Parameters.Add(new SqlParameter("@ToDate", objEmployeeAllocation.ToDate));
                    cmd.Parameters.Add(new SqlParameter("@EmployeeSelectionOption", objEmployeeAllocation.EmployeeSelectionOption));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objEmployeeAllocation.UserId));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }
        /// <summary>
        /// Deletes by id alone. As with the update, a missing id is silent here unless the
        /// procedure raises an error.
        /// </summary>
        public async Task DeleteEmployeeAllocation(int employeeAllocationId)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (var cmd = new SqlCommand("udspEmployeeAllocationDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@AllocationId", employeeAllocationId));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }
        public async Task<List<EmployeeAllocationDto>> GetAllocatedEmployee(int SiteId)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (var cmd = new SqlCommand("udspAllocatedEmployeesSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@SiteId", SiteId));

                    var response = new List<EmployeeAllocationDto>();
                    await sql.OpenAsync();
                    using (var reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            response.Add(MapToLists(reader));
                        }
                    }
                    return response;
                }
            }
        }
        /// <summary>
        /// Reads fifteen columns, fewer than MapToList. DesignationName, EmployeeStatus, the
        /// date-string fields and the transfer fields are not set here. The same rules apply:
        /// value-type casts throw on a NULL, and string columns turn a NULL into an empty string.
        /// </summary>
        private EmployeeAllocationDto MapToLists(SqlDataReader reader)
        {
            EmployeeAllocationDto employeeAllocationDto = new EmployeeAllocationDto();
            employeeAllocationDto.AllocationId = (int)reader["AllocationId"];
            employeeAllocationDto.CompanyId = (int)reader["CompanyId"];
            employeeAllocationDto.EmployeeId = (int)reader["EmployeeId"];
            employeeAllocationDto.EmployeeName = reader["EmployeeName"].ToString();
            employeeAllocationDto.SiteId = (int)reader["SiteId"];
            employeeAllocationDto.SiteName = reader["SiteName"].ToString();
            employeeAllocationDto.NumberOfEmployees = (int)reader["NumberOfEmployees"];
            employeeAllocationDto.DesignationId = (int)reader["DesignationId"];
            employeeAllocationDto.WorkOrderId = (int)reader["WorkOrderId"];
            employeeAllocationDto.Shift = reader["Shift"].ToString();
            employeeAllocationDto.FromDate = (DateTime)reader["FromDate"];
            // For example, an allocation whose ToDate column is NULL produces ToDate == null,
            // while a stored date is unboxed to DateTime? unchanged.
            employeeAllocationDto.ToDate = Convert.IsDBNull(reader["ToDate"]) ? null : (DateTime?)reader["ToDate"];
            employeeAllocationDto.WorkOrderNo = reader["WorkOrderNo"].ToString();
            employeeAllocationDto.PartyName = reader["PartyName"].ToString();
            employeeAllocationDto.CompanyName = reader["CompanyName"].ToString();
            return employeeAllocationDto;
        }
    }
}
