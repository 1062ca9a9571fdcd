/*
 * Reads and writes country records in SQL Server through stored procedures and maps result rows
 * onto CountryModel objects. Each public method opens its own connection and disposes it before
 * returning, so no connection or reader is shared between calls. Reads go through the two private
 * mappers: the full mapper fills every column, and the list-for-dropdown mapper fills only the id
 * and name. Writes pass model properties as named procedure parameters and return nothing.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class CountryRepository : ICountryRepository
    {
        /// <summary>
        /// Read once in the constructor from the "DefaultConnection" entry, then reused to create a
        /// new connection on every call.
        /// </summary>
        private readonly string _connectionString;
        public CountryRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        public async Task<List<CountryModel>> GetAll()
        {
            using (var sql = new SqlConnection(_connectionString))
            {

                // The same procedure also serves GetCountryDetails; here it is called with no
                // @CountryId parameter.
                using (var cmd = new SqlCommand("udspCountrySelect", sql))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;

                    List<CountryModel> response = new List<CountryModel>();
                    // The connection must be open before ExecuteReaderAsync runs.
                    await sql.OpenAsync();

                    // Every row is mapped while the reader is still open, so the returned list
                    // does not depend on the disposed reader.
                    using (var reader = await cmd.ExecuteReaderAsync())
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
        public async Task<CountryModel> GetCountryDetails(int countryId)
        {
            using (var sql = new SqlConnection(_connectionString))
            {

                using (var cmd = new SqlCommand("udspCountrySelect", sql))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    // This is the only difference from GetAll: the same procedure gets an id
                    // filter.
                    cmd.Parameters.Add(new SqlParameter("@CountryId", countryId));

                    // Starting from an empty model means an id with no matching row returns a
                    // default CountryModel instead of null.
                    CountryModel response = new CountryModel();
                    await sql.OpenAsync();

                    using (var reader = await cmd.ExecuteReaderAsync())
                    {
                        // If several rows come back, each one overwrites the previous one, so the
                        // last row read is returned.
                        while (await reader.ReadAsync())
                        {
                            response = MapToValue(reader);
                        }
                    }

                    return response;
                }
            }
        }
        /// <summary>
        /// The column names must match what the select procedure returns. The int cast throws if
        /// CountryId is NULL. A NULL in a string column reaches ToString as DBNull, which gives an
        /// empty string.
        /// </summary>
        private CountryModel MapToValue(SqlDataReader reader)
        {
            return new CountryModel
            {
                CountryId = (int)reader["CountryId"],
                CountryName = reader["CountryName"].ToString(),
                CountryCode = reader["CountryCode"].ToString() ?? null,
                CurrencyName = reader["CurrencyName"].ToString() ?? null,
                CurrencyAlias = reader["CurrencyAlias"].ToString() ?? null
            };
        }
        public async Task InsertCountry(CountryModel objCountry)
        {
            using (var sql = new SqlConnection(_connectionString))
            {

                using (var cmd = new SqlCommand("udspCountryInsert", sql))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CountryName", objCountry.CountryName));
                    cmd.Parameters.Add(new SqlParameter("@CountryCode", objCountry.CountryCode));
                    cmd.Parameters.Add(new SqlParameter("@CurrencyName", objCountry.CurrencyName));
                    cmd.Parameters.Add(new SqlParameter("@CurrencyAlias", objCountry.CurrencyAlias));
                    // UserId is passed to the procedure along with the country fields.
                    cmd.Parameters.Add(new SqlParameter("@UserId", objCountry.UserId));

                    await sql.OpenAsync();

                    // The command returns no result, and the row count from ExecuteNonQueryAsync
                    // is ignored.
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }
        public async Task UpdateCountry(CountryModel objCountry)
        {
            using (var sql = new SqlConnection(_connectionString))
            {

                using (var cmd = new SqlCommand("udspCountryUpdate", sql))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    // CountryId selects which row the procedure updates; the remaining parameters
                    // match InsertCountry.
                    cmd.Parameters.Add(new SqlParameter("@CountryId", objCountry.CountryId));
                    cmd.Parameters.Add(new SqlParameter("@CountryName", objCountry.CountryName));
                    cmd.Parameters.Add(new SqlParameter("@CountryCode", objCountry.CountryCode));
                    cmd.Parameters.Add(new SqlParameter("@CurrencyName", objCountry.CurrencyName));
                    cmd.Parameters.Add(new SqlParameter("@CurrencyAlias", objCountry.CurrencyAlias));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objCountry.UserId));

                    await sql.OpenAsync();

                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }
        public async Task DeleteCountry(int id)
        {
            using (var sql = new SqlConnection(_connectionString))
            {

                using (var cmd = new SqlCommand("udspCountryDelete", sql))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    // Only the id is sent, so what the delete affects is decided entirely by the
                    // procedure.
                    cmd.Parameters.Add(new SqlParameter("@CountryId", id));

                    await sql.OpenAsync();

                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }
        public async Task<List<CountryModel>> GetCountryForDdl()
        {
            using (var sql = new SqlConnection(_connectionString))
            {

                // This uses a separate procedure from GetAll, so its result set only needs
                // CountryId and CountryName.
                using (var cmd = new SqlCommand("udspCountryDdlSelect", sql))
                {
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;

                    List<CountryModel> response = new List<CountryModel>();
                    await sql.OpenAsync();

                    using (var reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            response.Add(MapForDdl(reader));
                        }
                    }

                    return response;
                }
            }
        }
        /// <summary>
        /// Only the id and name are filled. Code, currency name and alias stay at their defaults,
        /// so models from this path can't stand in for full records.
        /// </summary>
        private CountryModel MapForDdl(SqlDataReader reader)
        {
            return new CountryModel
            {
                CountryId = (int)reader["CountryId"],
                CountryName = reader["CountryName"].ToString()
            };
        }
    }
}
