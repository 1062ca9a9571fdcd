/*
 * Reads and writes feedback-type records through SQL Server stored procedures. Each public method
 * opens its own connection from the configured "DefaultConnection" string, runs one procedure and
 * disposes the connection when it returns. The full-list read and the single-record read call the
 * same select procedure, with and without an id filter, and both turn rows into models through one
 * shared column mapper. The drop-down read uses its own procedure and a narrower mapper. Apart
 * from the connection string, no state is kept between calls, so the methods can be called in any
 * order.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using System.Data.SqlClient;

using System.Data;

namespace TordaVan.Api.Data.Services
{
    public class FeedbackTypeRepository : IFeedbackTypeRepository
    {
        private readonly string _connectionString;
        public FeedbackTypeRepository(IConfiguration configuration)
        {
            // The string is read once, at construction. If the key is missing it is null, and the
            // failure only appears when a method tries to open a connection.
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }
        /// <summary>
        /// Calls the select procedure with no parameters and maps every returned row, so an empty
        /// result set gives an empty list rather than null.
        /// </summary>
        public async Task<List<FeedbackTypeModel>> GetAll()
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspFeedbackTypeSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    List<FeedbackTypeModel> response = new List<FeedbackTypeModel>();
                    await sql.OpenAsync();

                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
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

        public async Task<FeedbackTypeModel> GetFeedbackTypeDetails(int feedbackTypeId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspFeedbackTypeSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // This is the same procedure that GetAll calls, here narrowed by the id
                    // parameter.
                    cmd.Parameters.Add(new SqlParameter("@FeedbackTypeId", feedbackTypeId));
                    // Starts as a freshly built model, so an id that matches no row returns this
                    // default object rather than null; the caller can only spot a miss by
                    // inspecting its fields.
                    FeedbackTypeModel response = new FeedbackTypeModel();

                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        // Each row overwrites the previous one, so if the procedure returns three
                        // rows only the third is kept.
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
        /// The int cast throws InvalidCastException if FeedbackTypeId is NULL, while NULL text
        /// columns become empty strings because DBNull.ToString() returns an empty string.
        /// </summary>
        private FeedbackTypeModel MapToValue(SqlDataReader reader)
        {
            return new FeedbackTypeModel()
            {
                FeedbackTypeId = (int)reader["FeedbackTypeId"],
                FeedbackType = reader["FeedbackType"].ToString(),
                FeedbackDescription = reader["FeedbackDescription"].ToString()
            };
        }

        /// <summary>
        /// Sends only the name and description; the new row's id is not read back, so a caller that
        /// needs it has to query again.
        /// </summary>
        public async Task InsertFeedbackType(FeedbackTypeModel objFeedbackType)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspFeedbackTypeInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@FeedbackType", objFeedbackType.FeedbackType));
                    cmd.Parameters.Add(new SqlParameter("@FeedbackDescription", objFeedbackType.FeedbackDescription));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// The row is chosen by FeedbackTypeId, and both text columns are overwritten with the
        /// model's current values.
        /// </summary>
        public async Task UpdateFeedbackType(FeedbackTypeModel objFeedbackType)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspFeedbackTypeUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@FeedbackTypeId", objFeedbackType.FeedbackTypeId));
                    cmd.Parameters.Add(new SqlParameter("@FeedbackType", objFeedbackType.FeedbackType));
                    cmd.Parameters.Add(new SqlParameter("@FeedbackDescription", objFeedbackType.FeedbackDescription));

                    await sql.OpenAsync();
                    // The affected-row count is discarded, so an id that matches nothing completes
                    // without an error raised here.
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }
        public async Task DeleteFeedbackType(int feedbackTypeId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspFeedbackTypeDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@FeedbackTypeId", feedbackTypeId));

                    await sql.OpenAsync();
                    // As with the update, the affected-row count is ignored, so deleting an
                    // unknown id still returns normally.
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }
        /// <summary>
        /// Returns only id and name pairs from a separate, narrower procedure; an empty result
        /// gives an empty list.
        /// </summary>
        public async Task<List<FeedbackTypeDropDownModel>> GetFeedbackTypeForDdl()
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspFeedbackTypeDdlSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    List<FeedbackTypeDropDownModel> response = new List<FeedbackTypeDropDownModel>();
                    await sql.OpenAsync();

                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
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
        /// Reads only the two columns the drop-down procedure must supply; a NULL id throws on the
        /// cast.
        /// </summary>
        private FeedbackTypeDropDownModel MapForDdl(SqlDataReader reader)
        {
            return new FeedbackTypeDropDownModel()
            {
                FeedbackTypeId = (int)reader["FeedbackTypeId"],
                FeedbackType = reader["FeedbackType"].ToString()
            };
        }
    }
}
