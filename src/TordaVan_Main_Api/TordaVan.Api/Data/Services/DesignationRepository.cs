/*
 * Reads and writes designation rows through SQL Server stored procedures, following one pattern
 * per method: open a fresh connection from the configured "DefaultConnection" string, run one
 * procedure, and for reads turn each reader row into an object through a private mapper. Listing
 * rows become DesignationDto with category, department and nature-of-work names alongside the ids.
 * Single-row detail reads and drop-down reads become DesignationModel with fewer columns. Writes
 * send only name, employee category and user id (plus the id on update), while DepartmentId and
 * NatureOfWorkId appear only on the read side.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using Microsoft.Extensions.Configuration;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace TordaVan.Api.Data.Services
{
    public class DesignationRepository : IDesignationRepository
    {
        /// <summary>
        /// The only instance state, shared by all methods; every call builds and disposes its own
        /// connection.
        /// </summary>
        private readonly string _connectionString;

        public DesignationRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        public async Task<List<DesignationDto>> GetAll()
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspDesignationSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // The list is created before the query runs, so an empty result set returns an
                    // empty list rather than null.
                    List<DesignationDto> response = new List<DesignationDto>();
                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            // Produces one DTO per row, in the order the procedure returns them.
                            response.Add(MapToValue(reader));
                        }
                    }
                    return response;
                }
            }
        }

        /// <summary>
        /// Builds the listing shape, adding EmployeeCategoryName, DepartmentName and the
        /// NatureOfWork text to the ids. The (int) casts throw InvalidCastException on a NULL id
        /// column, while ToString turns NULL text into an empty string.
        /// </summary>
        private DesignationDto MapToValue(SqlDataReader reader)
        {
            DesignationDto reply = new DesignationDto()
            {
                DesignationId = (int)reader["DesignationId"],
                DesignationName = reader["DesignationName"].ToString(),
                EmployeeCategoryId = (int)reader["EmployeeCategoryId"],
                EmployeeCategoryName = reader["EmployeeCategoryName"].ToString(),
                DepartmentId = (int)reader["DepartmentId"],
                DepartmentName = reader["DepartmentName"].ToString(), 
                NatureOfWork = reader["NatureOfWork"].ToString(), 


            };
            return reply;
        }

        public async Task<DesignationModel> GetDesignationDetails(int designationId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                // Same procedure as GetAll, narrowed by @DesignationId.
                using (SqlCommand cmd = new SqlCommand("udspDesignationSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@DesignationId", designationId));

                    // An id with no matching row returns this blank model (DesignationId 0), not
                    // null.
                    DesignationModel response = new DesignationModel();
                    await sql.OpenAsync();

                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            // Overwrites the result on each row, so only the last row read is
                            // returned.
                            response = MapToDetail(reader);
                        }
                    }
                    return response;
                }
            }
        }

        /// <summary>
        /// Builds the detail shape; unlike MapToValue, it reads NatureOfWorkId instead of the
        /// NatureOfWork text and returns a DesignationModel.
        /// </summary>
        private DesignationModel MapToDetail(SqlDataReader reader)
        {
            DesignationModel reply = new DesignationModel()
            {
                DesignationId = (int)reader["DesignationId"],
                DesignationName = reader["DesignationName"].ToString(),
                EmployeeCategoryId = (int)reader["EmployeeCategoryId"],
                EmployeeCategoryName = reader["EmployeeCategoryName"].ToString(),
                DepartmentId = (int)reader["DepartmentId"],
                DepartmentName = reader["DepartmentName"].ToString(),
                NatureOfWorkId = (int)reader["NatureOfWorkId"],
            };
            return reply;
        }

        /// <summary>
        /// Sends only name, employee category and user id; no key or department parameter is
        /// passed, and nothing is read back from the procedure.
        /// </summary>
        public async Task InsertDesignation(DesignationModel objDesignation)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspDesignationInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@DesignationName", objDesignation.DesignationName));
                    cmd.Parameters.Add(new SqlParameter("@EmployeeCategoryId", objDesignation.EmployeeCategoryId));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objDesignation.UserId));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        public async Task UpdateDesignation(DesignationModel objDesignation)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspDesignationUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // @DesignationId picks the row to change; the remaining parameters mirror
                    // InsertDesignation.
                    cmd.Parameters.Add(new SqlParameter("@DesignationId", objDesignation.DesignationId));
                    cmd.Parameters.Add(new SqlParameter("@DesignationName", objDesignation.DesignationName));
                    cmd.Parameters.Add(new SqlParameter("@EmployeeCategoryId", objDesignation.EmployeeCategoryId));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objDesignation.UserId));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// The affected-row count is discarded, so deleting an unknown id raises nothing here
        /// unless the procedure itself raises an error.
        /// </summary>
        public async Task DeleteDesignation(int id)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspDesignationDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@DesignationId", id));
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Supplies drop-down lists filtered by employee category, using a separate procedure from
        /// the listing.
        /// </summary>
        public async Task<List<DesignationModel>> GetDesignationForDdl(int employeeCategoryId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspDesignationDdlSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@EmployeeCategoryId", employeeCategoryId));
                    List<DesignationModel> response = new List<DesignationModel>();
                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            response.Add(MapValueForDdl(reader));
                        }
                    }
                    return response;
                }
            }
        }

        /// <summary>
        /// Only id and name are filled; every other DesignationModel member keeps its default.
        /// </summary>
        private DesignationModel MapValueForDdl(SqlDataReader reader)
        {
            DesignationModel reply = new DesignationModel()
            {
                DesignationId = (int)reader["DesignationId"],
                DesignationName = reader["DesignationName"].ToString(),
            };
            return reply;
        }

    }
}
