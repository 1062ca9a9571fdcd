/*
 * Reads and writes key performance indicators in SQL Server through stored procedures, using the
 * connection string read once in the constructor. Reads return three shapes: a DTO list that
 * includes the type name, a single model without it, and a slim dropdown model filtered by type.
 * GetAll and GetKeyPerformanceIndicatorDetails call the same select procedure, and only the detail
 * call passes @KpiId. Each of those reads has its own private mapper, so the columns each read
 * expects differ. Writes send UserId with the data and discard the rows-affected result. Every
 * method opens and disposes its own connection, so no call order is needed.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using Microsoft.Extensions.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class KeyPerformanceIndicatorRepository : IKeyPerformanceIndicatorRepository
    {
        /// <summary>
        /// Taken from the "DefaultConnection" entry when the object is built. It is the only state
        /// the methods share.
        /// </summary>
        private readonly string _connectionString = null;
        public KeyPerformanceIndicatorRepository(IConfiguration configuration)
        {

            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        #region Get

        // Method to get entire list of key performance indicators by calling Stored Procedure "udspKeyPerformanceIndicatorSelect"
        public async Task<List<KeyPerformanceIndicatorDto>> GetAll()
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspKeyPerformanceIndicatorSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // An empty result set gives an empty list rather than null.
                    List<KeyPerformanceIndicatorDto> response = new List<KeyPerformanceIndicatorDto>();
                    await sql.OpenAsync();

                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            // MapToList needs KpiTypeName in this result set, which the detail
                            // mapper does not read.
                            response.Add(MapToList(reader));
                        }
                    }
                    return response;

                }
            }

        }

        //  Getting KeyPerformanceIndicator Details for particular KeyPerformanceIndicator Id by calling Stored Procedure "udspKeyPerformanceIndicatorSelect"
        public async Task<KeyPerformanceIndicatorModel> GetKeyPerformanceIndicatorDetails(int keyPerformanceIndicatorId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspKeyPerformanceIndicatorSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // The method argument is sent as @KpiId. Without this parameter the call
                    // becomes the same one GetAll makes.
                    cmd.Parameters.Add(new SqlParameter("@KpiId", keyPerformanceIndicatorId));
                    // Never null: a new model is returned when no row matches. If several rows
                    // come back, the last one read overwrites the others.
                    KeyPerformanceIndicatorModel response = new KeyPerformanceIndicatorModel();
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

        //  Mapping Database values with KeyPerformanceIndicatorDto Properties
        private KeyPerformanceIndicatorDto MapToList(SqlDataReader reader)
        {

            // The (int) casts throw InvalidCastException on DBNull. The ToString calls turn DBNull
            // into an empty string. All four column names must be present, or the indexer throws
            // IndexOutOfRangeException.
            return new KeyPerformanceIndicatorDto()
            {
                KpiId = (int)reader["KpiId"],
                KpiTypeId = (int)reader["KpiTypeId"],
                KpiDescription = reader["KpiDescription"].ToString(),
                KpiTypeName = reader["KpiTypeName"].ToString()
            };
        }

        private KeyPerformanceIndicatorModel MapToDetail(SqlDataReader reader)
        {

            // Fills KpiId, KpiTypeId and KpiDescription only. KpiTypeName is not part of this
            // model, and UserId is not set here, so it keeps its default in detail results.
            return new KeyPerformanceIndicatorModel()
            {
                KpiId = (int)reader["KpiId"],
                KpiTypeId = (int)reader["KpiTypeId"],
                KpiDescription = reader["KpiDescription"].ToString(),
            };
        }
        #endregion Get

        #region Insert/Update/Delete

        // Inserting a key performance indicator by calling Stored Procedure "udspKeyPerformanceIndicatorInsert"
        // Passing SqlParameters from KeyPerformanceIndicatorModel to Stored Procedure udspKeyPerformanceIndicatorInsert
        public async Task InsertKeyPerformanceIndicator(KeyPerformanceIndicatorModel objKeyPerformanceIndicator)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspKeyPerformanceIndicatorInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // Three parameters: the type and the description, plus UserId taken from the
                    // model. No id is sent, and none is read back into the model.
                    cmd.Parameters.Add(new SqlParameter("@KpiTypeId", objKeyPerformanceIndicator.KpiTypeId));
                    cmd.Parameters.Add(new SqlParameter("@KpiDescription", objKeyPerformanceIndicator.KpiDescription));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objKeyPerformanceIndicator.UserId));
                    await sql.OpenAsync();
                    // The rows-affected count is ignored.
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        #endregion Insert/Update/Delete

        // Updating a key performance indicator by calling Stored Procedure "udspKeyPerformanceIndicatorUpdate"
        // Passing SqlParameters from KeyPerformanceIndicatorModel to Stored Procedure udspKeyPerformanceIndicatorUpdate
        public async Task UpdateKeyPerformanceIndicator(KeyPerformanceIndicatorModel objKeyPerformanceIndicator)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspKeyPerformanceIndicatorUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // KpiId selects the row to change. The other three values are sent as they
                    // stand on the model, including UserId.
                    cmd.Parameters.Add(new SqlParameter("@KpiId", objKeyPerformanceIndicator.KpiId));
                    cmd.Parameters.Add(new SqlParameter("@KpiTypeId", objKeyPerformanceIndicator.KpiTypeId));
                    cmd.Parameters.Add(new SqlParameter("@KpiDescription", objKeyPerformanceIndicator.KpiDescription));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objKeyPerformanceIndicator.UserId));
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        //  Deleting a key performance indicator by calling Stored Procedure "udspKeyPerformanceIndicatorDelete"
        //  Passing the KeyPerformanceIndicator Id to Stored Procedure udspKeyPerformanceIndicatorDelete
        public async Task DeleteKeyPerformanceIndicator(int keyPerformanceIndicatorId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspKeyPerformanceIndicatorDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // Only the id is sent. A missing row raises no error here, because the
                    // rows-affected count is not checked.
                    cmd.Parameters.Add(new SqlParameter("@KpiId", keyPerformanceIndicatorId));
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Returns only the indicators whose type matches kpiTypeId, as the dropdown procedure
        /// selects them. A type with none gives an empty list.
        /// </summary>
        public async Task<List<KeyPerformanceIndicatorDropdownModel>> GetKeyPerformanceIndicatorForDdl(int kpiTypeId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspKeyPerformanceIndicatorDdlSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@KpiTypeId", kpiTypeId));
                    List<KeyPerformanceIndicatorDropdownModel> response = new List<KeyPerformanceIndicatorDropdownModel>();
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

        private KeyPerformanceIndicatorDropdownModel MapValueForDdl(SqlDataReader reader)
        {

            // Reads just the id and description. The same cast and DBNull rules as MapToList
            // apply.
            return new KeyPerformanceIndicatorDropdownModel()
            {
                KpiId = (int)reader["KpiId"],
                KpiDescription = reader["KpiDescription"].ToString(),
            };
        }
    }
}
