/*
 * Reads and writes district rows through SQL Server stored procedures and turns result rows into
 * DistrictDto or DistrictModel objects. Each public method builds its own SqlConnection from the
 * connection string captured in the constructor. It runs one procedure and disposes the reader,
 * command and connection when its using blocks end, so calls share nothing but that string. Each
 * read shape has its own private mapper: the list shape carries the country name, the detail shape
 * the country id, and the dropdown shape only the id and name. Writes pass model fields as
 * parameters and return nothing to the caller.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Models;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.RazorPages;
using Microsoft.Extensions.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class DistrictRepository : IDistrictRepository
    {
        #region Configurations

        /// <summary>
        /// Read once from configuration under the name DefaultConnection; every method creates a
        /// fresh connection from it.
        /// </summary>
        private readonly string _connectionString;

        public DistrictRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        #endregion

        #region List Page

        /// <summary>
        /// Calls the select procedure with no parameters and maps each row through MapToList; an
        /// empty result set gives an empty list, not null.
        /// </summary>
        public async Task<List<DistrictDto>> GetAll()
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspDistrictSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    List<DistrictDto> response = new List<DistrictDto>();
                    // The connection must be open before ExecuteReaderAsync runs, or the call
                    // throws.
                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            response.Add(MapToList(reader));
                        }
                    }
                    // Returned from inside the using blocks: the reader is already disposed, and
                    // the command and connection are disposed as the method exits.
                    return response;
                }
            }
        }

        /// <summary>
        /// Reads columns by name, so the result set must include all five. A missing column makes
        /// the indexer throw, and a NULL id column makes the int cast throw. A NULL text column
        /// becomes an empty string through ToString.
        /// </summary>
        private DistrictDto MapToList(SqlDataReader reader)
        {
            return new DistrictDto()
            {
                DistrictId = (int)reader["DistrictId"],
                DistrictName = reader["DistrictName"].ToString(),
                StateId = (int)reader["StateId"],
                StateName = reader["StateName"].ToString(),
                CountryName = reader["CountryName"].ToString()
            };
        }

        #endregion

        #region Details Page

        public async Task<DistrictModel> GetDistrictDetails(int districtId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspDistrictSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@DistrictId", districtId));
                    DistrictModel response = new DistrictModel();
                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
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

        private DistrictModel MapToDetail(SqlDataReader reader)
        {
            return new DistrictModel()
            {
                DistrictId = (int)reader["DistrictId"],
                DistrictName = reader["DistrictName"].ToString(),
                StateId = (int)reader["StateId"],
                StateName = reader["StateName"].ToString(),
                CountryId = (int)reader["CountryId"]
            };
        }

        #endregion

        #region Add Page

        /// <summary>
        /// Sends name, state id and user id to the insert procedure; no id is sent and nothing
        /// about the new row comes back, and errors raised by the procedure surface as exceptions.
        /// </summary>
        public async Task InsertDistrict(DistrictModel objDistrict)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspDistrictInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@DistrictName", objDistrict.DistrictName));
                    cmd.Parameters.Add(new SqlParameter("@StateId", objDistrict.StateId));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objDistrict.UserId));
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        #endregion

        #region Edit Page

        public async Task UpdateDistrict(DistrictModel objDistrict)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspDistrictUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@DistrictId", objDistrict.DistrictId));
                    cmd.Parameters.Add(new SqlParameter("@DistrictName", objDistrict.DistrictName));
                    cmd.Parameters.Add(new SqlParameter("@StateId", objDistrict.StateId));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objDistrict.UserId));
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        #endregion

        #region Delete Page

        /// <summary>
        /// Sends only the id to the delete procedure and discards the result.
        /// </summary>
        public async Task DeleteDistrict(int districtId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspDistrictDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@DistrictId", districtId));
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        #endregion

        #region DDL

        public async Task<List<DistrictModel>> GetDistrictForDdl(int stateId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspDistrictDdlSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@StateId", stateId));
                    List<DistrictModel> response = new List<DistrictModel>();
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

        private DistrictModel MapValueForDdl(SqlDataReader reader)
        {
            return new DistrictModel()
            {
                DistrictId = (int)reader["DistrictId"],
                DistrictName = reader["DistrictName"].ToString()
            };
        }

        #endregion
    }
}
