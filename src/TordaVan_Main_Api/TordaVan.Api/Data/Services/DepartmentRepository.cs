/*
 * Wraps department rows in SQL Server stored procedures. Reads come back in three shapes:
 * DepartmentDto lists for listings, a single DepartmentModel for details, and trimmed
 * DepartmentModel lists for drop-downs. Writes send a DepartmentModel's fields as procedure
 * parameters. Every public method opens its own connection from the configured string, runs one
 * procedure, and disposes the connection and command when its using blocks end, so the string is
 * the only state shared between calls. Each reader method hands row conversion to a private mapper
 * that picks only the columns its result type needs.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace TordaVan.Api.Data.Services
{
    public class DepartmentRepository : IDepartmentRepository
    {
        /// <summary>
        /// Read once in the constructor and reused by every call, each of which builds a fresh
        /// SqlConnection from it.
        /// </summary>
        private readonly string _connectionString;

        public DepartmentRepository(IConfiguration configuration)
        {
            // A missing "DefaultConnection" entry is not caught here; it only surfaces when a
            // method first opens a connection.
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        public async Task<List<DepartmentDto>> GetAll()
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspDepartmentSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    List<DepartmentDto> response = new List<DepartmentDto>();
                    // The connection opens only after the command is built, and the using block
                    // closes it even if the reader throws.
                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            // Each row yields one DTO in result order; an empty result set gives
                            // an empty list, never null.
                            response.Add(MapToList(reader));
                        }
                    }
                    return response;
                }
            }
        }

        public async Task<DepartmentModel> GetDepartmentDetails(int departmentId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                // Same procedure as GetAll; the only difference is the @DepartmentId parameter,
                // which narrows the result.
                using (SqlCommand cmd = new SqlCommand("udspDepartmentSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@DepartmentId", departmentId));

                    // Starting from a blank model means an unknown id returns an object with
                    // default fields (DepartmentId 0) rather than null, so callers cannot detect
                    // "not found" with a null check.
                    DepartmentModel response = new DepartmentModel();
                    await sql.OpenAsync();

                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            // Each row overwrites the previous one, so if several rows come back,
                            // the last one read is returned.
                            response = MapToDetail(reader);
                        }
                    }
                    return response;
                }
            }
        }

        /// <summary>
        /// Builds the listing shape, which carries the nature-of-work name alongside its id. The
        /// (int) casts throw InvalidCastException if a column is NULL, while ToString turns a NULL
        /// text column into an empty string.
        /// </summary>
        private DepartmentDto MapToList(SqlDataReader reader)
        {
            DepartmentDto reply = new DepartmentDto()
            {
                DepartmentId = (int)reader["DepartmentId"],
                DepartmentCode = (int)reader["DepartmentCode"],
                DepartmentName = reader["DepartmentName"].ToString(),
                NatureOfWorkId = (int)reader["NatureOfWorkId"],
                NatureOfWork = reader["NatureOfWork"].ToString(),
            };
            return reply;
        }

        /// <summary>
        /// Builds the edit shape, which keeps only NatureOfWorkId; the nature-of-work name is not
        /// read here, though MapToList reads it from the same procedure.
        /// </summary>
        private DepartmentModel MapToDetail(SqlDataReader reader)
        {
            DepartmentModel reply = new DepartmentModel()
            {
                DepartmentId = (int)reader["DepartmentId"],
                DepartmentCode = (int)reader["DepartmentCode"],
                DepartmentName = reader["DepartmentName"].ToString(),
                NatureOfWorkId = (int)reader["NatureOfWorkId"],
            };
            return reply;
        }

        public async Task InsertDepartment(DepartmentModel objDepartment)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspDepartmentInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@DepartmentCode", objDepartment.DepartmentCode));
                    cmd.Parameters.Add(new SqlParameter("@DepartmentName", objDepartment.DepartmentName));
                    cmd.Parameters.Add(new SqlParameter("@NatureOfWorkId", objDepartment.NatureOfWorkId));
                    // UserId travels with every write as a plain procedure parameter.
                    cmd.Parameters.Add(new SqlParameter("@UserId", objDepartment.UserId));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        public async Task UpdateDepartment(DepartmentModel objDepartment)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspDepartmentUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@DepartmentId", objDepartment.DepartmentId));
                    cmd.Parameters.Add(new SqlParameter("@DepartmentCode", objDepartment.DepartmentCode));
                    cmd.Parameters.Add(new SqlParameter("@DepartmentName", objDepartment.DepartmentName));
                    cmd.Parameters.Add(new SqlParameter("@NatureOfWorkId", objDepartment.NatureOfWorkId));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objDepartment.UserId));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Only the id is sent, and the affected-row count from ExecuteNonQueryAsync is discarded,
        /// so this method raises nothing for an unknown id unless the procedure does.
        /// </summary>
        public async Task DeleteDepartment(int departmentId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspDepartmentDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@DepartmentId", departmentId));
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Supplies drop-down lists filtered by nature of work, converting rows through
        /// MapValueForDdl.
        /// </summary>
        public async Task<List<DepartmentModel>> GetDepartmentForDdl(int natureOfWorkId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspDepartmentDdlSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@NatureOfWorkId", natureOfWorkId));
                    List<DepartmentModel> response = new List<DepartmentModel>();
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
        /// Fills only id, code and name; every other DepartmentModel member keeps its default.
        /// </summary>
        private DepartmentModel MapValueForDdl(SqlDataReader reader)
        {
            DepartmentModel reply = new DepartmentModel()
            {
                DepartmentId = (int)reader["DepartmentId"],
                DepartmentCode = (int)reader["DepartmentCode"],
                DepartmentName = reader["DepartmentName"].ToString(),
            };
            return reply;
        }
    }
}
