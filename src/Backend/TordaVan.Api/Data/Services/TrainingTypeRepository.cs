/*
 * Handles asynchronous reading, inserting, updating and deleting of training types in SQL Server,
 * and each operation calls a stored procedure by name. Every method builds, opens and disposes its
 * own connection from the one stored connection string, so calls share no open connection and can
 * run in any order. Read results pass through MapToValue, which turns each row into a model that
 * holds only the id and the name.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using System.Data.SqlClient;
using System.Data;

namespace TordaVan.Api.Data.Services
{
    public class TrainingTypeRepository : ITrainingTypeRepository
    {
        /// <summary>
        /// Set once in the constructor from the "DefaultConnection" entry, then used by every
        /// method to create a new connection for each call.
        /// </summary>
        private readonly string _connectionString;
        public TrainingTypeRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        public async Task<List<TrainingTypeModel>> GetAll()
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspTrainingTypeSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    List<TrainingTypeModel> response = new List<TrainingTypeModel>();

                    // The connection is opened only after the command is fully set up, and it must
                    // be open before ExecuteReaderAsync, which fails on a closed connection.
                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        // Every row is copied into the list before the reader and connection are
                        // disposed, so the returned list stays usable. A result with no rows gives
                        // an empty list, not null.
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
        /// TrainingTypeId is cast directly to int, so a NULL or non-int value in that column
        /// throws. A NULL name becomes an empty string through DBNull.ToString. UserId is left
        /// unset.
        /// </summary>
        private TrainingTypeModel MapToValue(SqlDataReader reader)
        {
            return new TrainingTypeModel()
            {
                TrainingTypeId = (int)reader["TrainingTypeId"],
                TrainingTypeName = reader["TrainingTypeName"].ToString(),
            };
        }

        public async Task<TrainingTypeModel> GetTrainingTypeDetails(int trainingTypeId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspTrainingTypeSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // This is the same select procedure as GetAll, narrowed by this parameter, so
                    // how rows are filtered is decided inside the procedure.
                    cmd.Parameters.Add(new SqlParameter("@TrainingTypeId", trainingTypeId));
                    TrainingTypeModel response = new TrainingTypeModel();

                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        // Each row overwrites the one before it, so if several rows come back the
                        // last one wins. With no rows the caller gets the empty model created
                        // above rather than null.
                        while (await reader.ReadAsync())
                        {
                            response = MapToValue(reader);
                        }
                    }
                    return response;
                }
            }

        }

        public async Task InsertTrainingType(TrainingTypeModel objTrainingType)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspTrainingTypeInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // No id is sent and nothing is read back, so the caller never receives the key
                    // of the new row.
                    cmd.Parameters.Add(new SqlParameter("@TrainingTypeName", objTrainingType.TrainingTypeName));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objTrainingType.UserId));
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }

        }

        public async Task UpdateTrainingType(TrainingTypeModel objTrainingType)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspTrainingTypeUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@TrainingTypeId", objTrainingType.TrainingTypeId));
                    cmd.Parameters.Add(new SqlParameter("@TrainingTypeName", objTrainingType.TrainingTypeName));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objTrainingType.UserId));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }

        }
        /// <summary>
        /// The affected-row count from ExecuteNonQueryAsync is thrown away, so deleting an id that
        /// does not exist finishes without an error from this code.
        /// </summary>
        public async Task DeleteTrainingType(int trainingTypeId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspTrainingTypeDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@TrainingTypeId", trainingTypeId));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }

        }
    }
}
