/*
 * Provides city lookups and changes through SQL Server stored procedures, returning plain DTOs and
 * lists instead of status wrappers. The list, detail and drop-down reads each open a connection
 * from the string captured at construction, run a select procedure and map rows with their own
 * private mapper. The insert, update and delete methods run a non-query procedure and return
 * nothing. There is no try/catch, so connection, SQL and cast errors reach the caller as
 * exceptions.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class CityRepository : ICityRepository
    {
        /// <summary>
        /// Read once at construction; every method opens and disposes its own connection with it.
        /// </summary>
        private readonly string _connectionString;
        public CityRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }
        /// <summary>
        /// Returns every row from udspCitySelect called without parameters, including state and
        /// country names; an empty result gives an empty list.
        /// </summary>
        public async Task<List<CityDto>> GetAll()
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspCitySelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    List<CityDto> response = new List<CityDto>();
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
        /// Full mapper for list rows; the int casts throw on a NULL id, and that exception leaves
        /// GetAll unhandled.
        /// </summary>
        private CityDto MapToList(SqlDataReader reader)
        {
            return new CityDto()
            {
                CityId = (int)reader["CityId"],
                StateId = (int)reader["StateId"],
                CityName = reader["CityName"].ToString(),
                StateName = reader["StateName"].ToString(),
                CountryId = (int)reader["CountryId"],
                CountryName = reader["CountryName"].ToString()
            };
        }
        public async Task<CityDto> GetCityDetails(int cityId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspCitySelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CityId", cityId));
                    CityDto response = new CityDto();
                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        // Each row overwrites response, so if several rows come back only the last
                        // one is returned.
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
        /// Maps only the three ids and CityName, so a detail result leaves StateName and
        /// CountryName at their defaults.
        /// </summary>
        private CityDto MapToDetail(SqlDataReader reader)
        {
            return new CityDto()
            {
                CityId = (int)reader["CityId"],
                StateId = (int)reader["StateId"],
                CityName = reader["CityName"].ToString(),
                CountryId = (int)reader["CountryId"],
            };
        }
        /// <summary>
        /// Sends the state, the name and the acting user id; the affected-row count is discarded,
        /// so the method completes whether or not a row changed.
        /// </summary>
        public async Task InsertCity(CityModel objCity)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspCityInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@StateId", objCity.StateId));
                    cmd.Parameters.Add(new SqlParameter("@CityName", objCity.CityName));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objCity.UserId));
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }
        public async Task UpdateCity(CityModel objCity)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspCityUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CityId", objCity.CityId));
                    cmd.Parameters.Add(new SqlParameter("@StateId", objCity.StateId));
                    cmd.Parameters.Add(new SqlParameter("@CityName", objCity.CityName));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objCity.UserId));
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }
        /// <summary>
        /// The row count is ignored, so an id that matches nothing completes without error unless
        /// the procedure itself raises one.
        /// </summary>
        public async Task DeleteCity(int cityId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspCityDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CityId", cityId));
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }
        public async Task<List<CityDropDownModel>> GetCityForDdl(int stateId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspCityDdlSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@StateId", stateId));
                    List<CityDropDownModel> response = new List<CityDropDownModel>();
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
        private CityDropDownModel MapValueForDdl(SqlDataReader reader)
        {
            return new CityDropDownModel()
            {
                CityId = (int)reader["CityId"],
                CityName = reader["CityName"].ToString(),
            };
        }
    }
}
