/*
 * Reads and writes employee petty-expense rows in SQL Server only through stored procedures, each
 * public method opening and disposing its own connection built from the "DefaultConnection"
 * string. The list read and the single-record read call the same select procedure, told apart only
 * by sending @EmployeeId or @PettyExpenseId. They shape rows with different mappers, and only the
 * list mapper also copies the employee, work order and site names. Insert returns the new key from
 * the procedure's scalar result, while update and delete return nothing and ignore the
 * affected-row count.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using Microsoft.Extensions.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class EmployeePettyExpenseRepository : IEmployeePettyExpenseRepository
    {
        private readonly string _connectionString;

        public EmployeePettyExpenseRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// Returns every row the select procedure yields for this employee, in the procedure's
        /// order; when there are no rows the result is an empty list, never null.
        /// </summary>
        public async Task<List<EmployeePettyExpenseDto>> GetAll(int employeeId)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (var cmd = new SqlCommand(@"udspEmployeePettyExpenseSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@EmployeeId", employeeId));
                    List<EmployeePettyExpenseDto> response = new List<EmployeePettyExpenseDto>();
                    await sql.OpenAsync();
                    using (var reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            response.Add(MapToList(reader));
                        }
                    }
                    return response;
                }
            }
        }

        /// <summary>
        /// The (int) and (DateTime) casts unbox the column value directly, so each of those columns
        /// must be non-null and of exactly that SQL type, or an InvalidCastException is thrown.
        /// Only TotalExpense tolerates DBNull, becoming null. The name columns go through ToString,
        /// so a DBNull name becomes an empty string.
        /// </summary>
        private EmployeePettyExpenseDto MapToList(SqlDataReader reader)
        {
            var model = new EmployeePettyExpenseDto
            {
                PettyExpenseId = (int)reader["PettyExpenseId"],
                EmployeeId = (int)reader["EmployeeId"],
                SiteId = (int)reader["SiteId"],
                WorkOrderId = (int)reader["WorkOrderId"],
                TravelDate = (DateTime)reader["TravelDate"],
                TotalExpense = !Convert.IsDBNull(reader["TotalExpense"]) ? (decimal?)reader["TotalExpense"] : null,
                EmployeeName = reader["EmployeeName"].ToString(),
                WorkOrderNo = reader["WorkOrderNo"].ToString(),
                SiteName = reader["SiteName"].ToString()
            };
            return model;
        }

        /// <summary>
        /// If several rows come back, each overwrites the last and the final row read wins. If none
        /// come back, the caller gets the new model created below with default values rather than
        /// null.
        /// </summary>
        public async Task<EmployeePettyExpenseModel> GetEmployeePettyExpenseDetails(int pettyExpenseId)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (var cmd = new SqlCommand(@"udspEmployeePettyExpenseSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@PettyExpenseId", pettyExpenseId));
                    var response = new EmployeePettyExpenseModel();
                    await sql.OpenAsync();
                    using (var reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            response = MapToDetail(reader);
                        }
                    }
                    return response;
                }
            }
        }

        /// <summary>
        /// Reads only the keys, travel date and total, with the same unboxing rules as MapToList,
        /// so a null id or date column throws.
        /// </summary>
        private EmployeePettyExpenseModel MapToDetail(SqlDataReader reader)
        {
            var model = new EmployeePettyExpenseModel
            {
                PettyExpenseId = (int)reader["PettyExpenseId"],
                EmployeeId = (int)reader["EmployeeId"],
                SiteId = (int)reader["SiteId"],
                WorkOrderId = (int)reader["WorkOrderId"],
                TravelDate = (DateTime)reader["TravelDate"],
                TotalExpense = !Convert.IsDBNull(reader["TotalExpense"]) ? (decimal?)reader["TotalExpense"] : null
            };
            return model;
        }

        /// <summary>
        /// Sends only employee, site, work order and travel date; the DTO's PettyExpenseId and
        /// TotalExpense are not passed.
        /// </summary>
        public async Task<int> InsertEmployeePettyExpense(EmployeePettyExpenseDto objEmployeePettyExpense)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (var cmd = new SqlCommand(@"udspEmployeePettyExpenseInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@EmployeeId", objEmployeePettyExpense.EmployeeId));
                    cmd.Parameters.Add(new SqlParameter("@SiteId", objEmployeePettyExpense.SiteId));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", objEmployeePettyExpense.WorkOrderId));
                    cmd.Parameters.Add(new SqlParameter("@TravelDate", objEmployeePettyExpense.TravelDate));
                    await sql.OpenAsync();
                    // ExecuteScalarAsync yields the first column of the first row the procedure
                    // returns, which is taken as the new PettyExpenseId.
                    object newid = await cmd.ExecuteScalarAsync();
                    // Going through ToString accepts a key boxed as any numeric type, so a long 42
                    // becomes "42" and then int 42. A null result (no rows) throws
                    // NullReferenceException, and DBNull becomes an empty string that
                    // Convert.ToInt32 rejects with FormatException.
                    int result = Convert.ToInt32(newid.ToString());
                    return result;
                }
            }
        }

        /// <summary>
        /// Only the travel date is written, keyed by PettyExpenseId; the DTO's other fields are not
        /// sent.
        /// </summary>
        public async Task UpdateEmployeePettyExpense(EmployeePettyExpenseDto objEmployeePettyExpense)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (var cmd = new SqlCommand(@"udspEmployeePettyExpenseUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@PettyExpenseId", objEmployeePettyExpense.PettyExpenseId));
                    cmd.Parameters.Add(new SqlParameter("@TravelDate", objEmployeePettyExpense.TravelDate));
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Completes normally even when no row has that key, because nothing here inspects the
        /// result of ExecuteNonQueryAsync.
        /// </summary>
        public async Task DeleteEmployeePettyExpense(int pettyExpenseId)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (var cmd = new SqlCommand(@"udspEmployeePettyExpenseDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@PettyExpenseId", pettyExpenseId));
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }
    }
}
