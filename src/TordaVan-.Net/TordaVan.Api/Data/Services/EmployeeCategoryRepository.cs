/*
 * Reads and writes employee category records in SQL Server by calling stored procedures. Each
 * public method opens its own connection from the configured connection string, runs one procedure
 * and disposes the connection and command when it returns. Read methods walk the result rows and
 * turn each row into an object through a private mapper; write methods discard the result. The
 * connection string is the only state the methods share.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using System.Data.SqlClient;
using System.Data;

namespace TordaVan.Api.Data.Services
{
    public class EmployeeCategoryRepository : IEmployeeCategoryRepository
    {
        /// <summary>
        /// Read once in the constructor from the "DefaultConnection" entry; every method builds a
        /// fresh SqlConnection from it, so no connection outlives a single call.
        /// </summary>
        private readonly string _connectionString;
        public EmployeeCategoryRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// Runs the same select procedure as GetEmployeeCategoryDetails but without the id
        /// parameter, and collects one DTO per row in reader order; an empty result gives an empty
        /// list, not null.
        /// </summary>
        public async Task<List<EmployeeCategoryDto>> GetAll()
        {
            using(SqlConnection sql = new SqlConnection(_connectionString))
            {
                using(SqlCommand cmd = new SqlCommand("udspEmployeeCategorySelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    List<EmployeeCategoryDto> response = new List<EmployeeCategoryDto>();
                    // The connection is opened only after the command is set up, and must be open
                    // before ExecuteReaderAsync or the call throws.
                    await sql.OpenAsync();
                    using(SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            response.Add(MapToValue(reader));
                        }
                    }
                    return response;
                }
            }
        }
        /// <summary>
        /// The int casts need non-null integer columns and throw otherwise, while text columns go
        /// through ToString and do not throw on a database null. This mapper reads NatureOfWork as
        /// text, unlike MapToDetail, which reads NatureOfWorkId.
        /// </summary>
        private EmployeeCategoryDto MapToValue(SqlDataReader reader)
        {
            return new EmployeeCategoryDto()
            {
                EmployeeCategoryId = (int) reader["EmployeeCategoryId"],
                EmployeeCategoryName = reader["EmployeeCategoryName"].ToString(),
                DepartmentId = (int)reader["DepartmentId"],
                DepartmentName = reader["DepartmentName"].ToString(),
                NatureOfWork = reader["NatureOfWork"].ToString()
            };
        }

        public async Task<EmployeeCategoryModel> GetEmployeeCategoryDetails(int employeeCategoryId)
        {
            using(SqlConnection sql = new SqlConnection(_connectionString))
            {
                using(SqlCommand cmd = new SqlCommand("udspEmployeeCategorySelect",sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@EmployeeCategoryId", employeeCategoryId));
                    EmployeeCategoryModel response = new EmployeeCategoryModel();
                    await sql.OpenAsync();
                    using(SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while(await reader.ReadAsync())
                        {
                            // Each row overwrites the previous one, so if the procedure returns
                            // several rows the last one wins.
                            response = MapToDetail(reader);
                        }
                    }
                    return response;    
                }
            }
        }
        /// <summary>
        /// Expects a NatureOfWorkId integer column in the result set; if the procedure returns only
        /// the NatureOfWork text, the column lookup throws.
        /// </summary>
        private EmployeeCategoryModel MapToDetail(SqlDataReader reader)
        {
            return new EmployeeCategoryModel()
            {
                EmployeeCategoryId = (int) reader["EmployeeCategoryId"],
                EmployeeCategoryName = reader["EmployeeCategoryName"].ToString(),
                DepartmentId =(int) reader["DepartmentId"],
                DepartmentName = reader["DepartmentName"].ToString(),
                NatureOfWorkId = (int)reader["NatureOfWorkId"]
            };
        }

        /// <summary>
        /// Sends the name, department and acting user id; no category id is passed. The
        /// affected-row count from ExecuteNonQueryAsync is ignored, so the caller sees only whether
        /// an exception was thrown.
        /// </summary>
        public async Task InsertEmployeeCategory(EmployeeCategoryModel objEmployeeCategory)
        {
            using(SqlConnection sql= new SqlConnection(_connectionString))
            {
                using(SqlCommand cmd = new SqlCommand("udspEmployeeCategoryInsert",sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@EmployeeCategoryName", objEmployeeCategory.EmployeeCategoryName));
                    cmd.Parameters.Add(new SqlParameter("@DepartmentId",objEmployeeCategory.DepartmentId));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objEmployeeCategory.UserId));
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Same parameters as the insert plus EmployeeCategoryId, which picks the row to change; a
        /// missing id raises no error here because the row count is not checked.
        /// </summary>
        public async Task UpdateEmployeeCategory(EmployeeCategoryModel objEmployeeCategory)
        {
            using(SqlConnection sql= new SqlConnection(_connectionString))
            {
                using(SqlCommand cmd = new SqlCommand("udspEmployeeCategoryUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@EmployeeCategoryId", objEmployeeCategory.EmployeeCategoryId));
                    cmd.Parameters.Add(new SqlParameter("@EmployeeCategoryName", objEmployeeCategory.EmployeeCategoryName));
                    cmd.Parameters.Add(new SqlParameter("@DepartmentId", objEmployeeCategory.DepartmentId));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objEmployeeCategory.UserId));
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Deletes by id and, like the other writes, does not report whether any row was removed.
        /// </summary>
        public async Task DeleteEmployeeCategory(int employeeCategoryId)
        {
            using(SqlConnection sql = new SqlConnection(_connectionString))
            {
                using(SqlCommand cmd = new SqlCommand ("udspEmployeeCategoryDelete",sql))
                {
                    cmd.CommandType= CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@EmployeeCategoryId", employeeCategoryId));
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Returns categories for one department through a separate dropdown procedure; each item
        /// has only its id and name set.
        /// </summary>
        public async Task<List<EmployeeCategoryModel>> GetEmployeeCategoryForDdl(int departmentId)
        {
            using(SqlConnection sql = new SqlConnection(_connectionString))
            {
                using(SqlCommand cmd=new SqlCommand("udspEmployeeCategoryDdlSelect", sql))
                {
                    cmd.CommandType= CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@DepartmentId", departmentId));
                    List<EmployeeCategoryModel> response = new List<EmployeeCategoryModel>();
                    await sql.OpenAsync();
                    using(SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while(await reader.ReadAsync())
                        {
                            response.Add(MapValueForDdl(reader));
                        }
                    }
                    return response;
                }
            }
        }
        /// <summary>
        /// Only the two dropdown columns are read; every other model property keeps its default
        /// value.
        /// </summary>
        private EmployeeCategoryModel MapValueForDdl(SqlDataReader reader)
        {
            return new EmployeeCategoryModel()
            {
                EmployeeCategoryId = (int) reader["EmployeeCategoryId"],
                EmployeeCategoryName = reader["EmployeeCategoryName"].ToString()
            };
        }
    }
}
