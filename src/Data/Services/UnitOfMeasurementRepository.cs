/*
 * Reads and writes units of measurement through SQL Server stored procedures. Each public method
 * opens its own connection from the "DefaultConnection" string and disposes it before returning,
 * so calls share no connection or command. The read methods stream rows from a data reader and
 * turn each one into a UnitOfMeasurementModel through one of two private mappers: the full mapper
 * for list and detail reads, and a two-field mapper for the dropdown list. Insert, update and
 * delete send model fields as named parameters and catch nothing, so any database error reaches
 * the caller as an exception.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class UnitOfMeasurementRepository : IUnitOfMeasurementRepository
    {
        /// <summary>
        /// Set once in the constructor; every method builds a fresh SqlConnection from it instead
        /// of keeping one open.
        /// </summary>
        private readonly string _connectionString;
        public UnitOfMeasurementRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }


        // Get All Unit Of Measurement
        public async Task<List<UnitOfMeasurementModel>> GetAll()
        {
            // Calls the same procedure as GetUnitOfMeasurementDetails but adds no @UnitId
            // parameter. Returns an empty list, not null, when no rows come back.
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspUnitOfMeasurementSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    var response = new List<UnitOfMeasurementModel>();

                    // The connection opens only after the command is configured, and the using
                    // blocks close it even if reading or mapping throws.
                    await sql.OpenAsync();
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

        public async Task<UnitOfMeasurementModel> GetUnitOfMeasurementDetails(int unitOfMeasurementId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspUnitOfMeasurementSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@UnitId", unitOfMeasurementId));
                    // Starts as a model with default property values, and that model is returned
                    // as is when no row matches, so callers get an object rather than null.
                    var response = new UnitOfMeasurementModel();

                    await sql.OpenAsync();
                    using (var reader = await cmd.ExecuteReaderAsync())
                    {
                        // Each row overwrites response, so if the procedure returns several rows
                        // the last one wins.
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
        /// Expects UnitId, UnitName, UnitDesc and UnitValue columns. A NULL UnitName or UnitDesc
        /// becomes an empty string through DBNull.ToString, while a NULL UnitId makes the int cast
        /// throw. UnitValue is the only column mapped to null, by checking for DBNull before the
        /// decimal? cast.
        /// </summary>
        private UnitOfMeasurementModel MapToValue(SqlDataReader reader)
        {
            return new UnitOfMeasurementModel()
            {
                UnitId = (int)reader["UnitId"],
                UnitName = reader["UnitName"].ToString(),
                UnitDesc = reader["UnitDesc"].ToString(),
                UnitValue = Convert.IsDBNull(reader["UnitValue"]) ? null : (decimal?)reader["UnitValue"]
            };
        }



        /// <summary>
        /// Sends UnitName, UnitDesc, UnitValue and UserId. No new UnitId is read back, so the
        /// passed model is not changed by the insert.
        /// </summary>
        public async Task InsertUnitOfMeasurement(UnitOfMeasurementModel objUnitOfMeasurement)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspUnitOfMeasurementInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@UnitName", objUnitOfMeasurement.UnitName));
                    cmd.Parameters.Add(new SqlParameter("@UnitDesc", objUnitOfMeasurement.UnitDesc));
                    cmd.Parameters.Add(new SqlParameter("@UnitValue", objUnitOfMeasurement.UnitValue));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objUnitOfMeasurement.UserId));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        public async Task UpdateUnitOfMeasurement(UnitOfMeasurementModel objUnitOfMeasurement)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspUnitOfMeasurementUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@UnitId", objUnitOfMeasurement.UnitId));
                    cmd.Parameters.Add(new SqlParameter("@UnitName", objUnitOfMeasurement.UnitName));
                    cmd.Parameters.Add(new SqlParameter("@UnitDesc", objUnitOfMeasurement.UnitDesc));
                    cmd.Parameters.Add(new SqlParameter("@UnitValue", objUnitOfMeasurement.UnitValue));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objUnitOfMeasurement.UserId));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Deletes by id alone and, like the update, returns no row count.
        /// </summary>
        public async Task DeleteUnitOfMeasurement(int unitOfMeasurementId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspUnitOfMeasurementDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@UnitId", unitOfMeasurementId));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }


        /// <summary>
        /// Uses a separate procedure for dropdown lists and maps each row with MapValueForDdl, so
        /// only UnitId and UnitName are filled and the other properties keep their defaults.
        /// </summary>
        public async Task<List<UnitOfMeasurementModel>> GetUnitOfMeasurementForDdl()
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspUnitOfMeasurementDdlSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    var response = new List<UnitOfMeasurementModel>();

                    await sql.OpenAsync();
                    using (var reader = await cmd.ExecuteReaderAsync())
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
        /// Reads only UnitId and UnitName, so the dropdown procedure's rows need just those two
        /// columns.
        /// </summary>
        private UnitOfMeasurementModel MapValueForDdl(SqlDataReader reader)
        {
            return new UnitOfMeasurementModel
            {
                UnitId = (int)reader["UnitId"],
                UnitName = reader["UnitName"].ToString()
            };
        }
    }
}
