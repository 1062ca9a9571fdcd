/*
 * Provides create, read, update and delete access to areas through SQL Server stored procedures,
 * plus a city-filtered list for drop-downs. Every method opens its own connection from the
 * DefaultConnection string and disposes it on return. Reads stream rows through private mapping
 * methods: MapToList fills an area with its state, city and country names, MapToDetail fills only
 * the ids and area name, and MapValueForDdl fills just the id and name. Unlike AccountRepository,
 * no method here catches exceptions, so SQL and cast errors reach the caller.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class AreaRepository : IAreaRepository
    {
        private readonly string _connectionString;
        public AreaRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        public async Task<List<AreaDto>> GetAll()
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspAreaSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    var response = new List<AreaDto>();
                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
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
        /// Each int cast throws InvalidCastException on a NULL column, while NULL name columns
        /// become empty strings.
        /// </summary>
        private AreaDto MapToList(SqlDataReader reader)
        {
            return new AreaDto()
            {
                AreaId = (int)reader["AreaId"],
                StateId = (int)reader["StateId"],
                CityId = (int)reader["CityId"],
                AreaName = reader["AreaName"].ToString(),
                StateName = reader["StateName"].ToString(),
                CityName = reader["CityName"].ToString(),
                CountryId = (int)reader["CountryId"],
                CountryName = reader["CountryName"].ToString()
            };
        }

        public async Task<AreaDto> GetAreaDetails(int areaId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspAreaSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@AreaId", areaId));
                    var response = new AreaDto();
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

        /// <summary>
        /// Reads only the ids and AreaName, so StateName, CityName and CountryName keep their
        /// AreaDto defaults in the detail result.
        /// </summary>
        private AreaDto MapToDetail(SqlDataReader reader)
        {
            return new AreaDto()
            {
                AreaId = (int)reader["AreaId"],
                StateId = (int)reader["StateId"],
                CityId = (int)reader["CityId"],
                AreaName = reader["AreaName"].ToString(),
                CountryId = (int)reader["CountryId"]
            };
        }

        /// <summary>
        /// AreaId is not sent; the insert procedure receives only the state, city, name and UserId.
        /// </summary>
        public async Task InsertArea(AreaModel objArea)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspAreaInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@StateId", objArea.StateId));
                    cmd.Parameters.Add(new SqlParameter("@CityId", objArea.CityId));
                    cmd.Parameters.Add(new SqlParameter("@AreaName", objArea.AreaName));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objArea.UserId));
                    await sql.OpenAsync();
                    // The affected-row count is discarded, so a call that changes no rows still
                    // completes normally.
                    await cmd.ExecuteNonQueryAsync();
                    return;
                }
            }
        }

        public async Task UpdateArea(AreaModel objArea)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspAreaUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@AreaId", objArea.AreaId));
                    cmd.Parameters.Add(new SqlParameter("@StateId", objArea.StateId));
                    cmd.Parameters.Add(new SqlParameter("@CityId", objArea.CityId));
                    cmd.Parameters.Add(new SqlParameter("@AreaName", objArea.AreaName));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objArea.UserId));
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                    return;
                }
            }
        }

        /// <summary>
        /// Removes an area by id through udspAreaDelete; the row count is not read, so the caller
        /// cannot tell whether a row existed.
        /// </summary>
        public async Task DeleteArea(int areaId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspAreaDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@AreaId", areaId));
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                    return;
                }
            }
        }

        /// <summary>
        /// Lists the areas of one city via udspAreaDdlSelect, mapping only the id and name; a city
        /// with no rows gives an empty list.
        /// </summary>
        public async Task<List<AreaDropDownModel>> GetAreaForDdl(int cityId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspAreaDdlSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CityId", cityId));
                    var response = new List<AreaDropDownModel>();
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
        /// Shares its name with the account repository's mapper but is a separate private method;
        /// the AreaId cast throws on NULL.
        /// </summary>
        private AreaDropDownModel MapValueForDdl(SqlDataReader reader)
        {
            return new AreaDropDownModel()
            {
                AreaId = (int)reader["AreaId"],
                AreaName = reader["AreaName"].ToString()
            };
        }
    }
}
