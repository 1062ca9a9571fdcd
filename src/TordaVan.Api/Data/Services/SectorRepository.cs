/*
 * Reads and writes sector records in SQL Server through stored procedures, opening a new
 * connection for each call. Every public method builds its connection from the connection string
 * read once in the constructor, runs one procedure, and lets the using blocks dispose the command
 * and connection, even when the call throws. Read methods step through a SqlDataReader and turn
 * each row into a SectorModel with a private mapper. Write methods run their procedure and return
 * nothing. The connection string is the only state the methods share, so they can be called in any
 * order.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class SectorRepository : ISectorRepository
    {
        private readonly string _connectionString;
        public SectorRepository(IConfiguration configuration) 
        {
            // GetConnectionString returns null when the "DefaultConnection" key is missing, so the
            // constructor still succeeds and the error only shows up when a method opens its
            // connection.
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }
        /// <summary>
        /// Runs udspSectorSelect with no parameters and returns one model per row, or an empty list
        /// when there are no rows.
        /// </summary>
        public async Task<List<SectorModel>> GetAll()
        {

            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspSectorSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    List<SectorModel> response = new List<SectorModel>();

                    // The connection is opened only after the command is set up, and it must be
                    // open before ExecuteReaderAsync runs.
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
        public async Task<SectorModel> GetSectorDetails(int sectorId)
        {

            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspSectorSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@SectorId", sectorId));

                    SectorModel response = new SectorModel();

                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        // Each row overwrites the previous result, so if the procedure returns two
                        // rows (say for ids 3 and 5), the result holds the row for 5.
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
        /// Called only after ReadAsync has returned true, so the reader is on a row. The int cast
        /// throws if SectorId is DBNull, while a DBNull SectorName becomes an empty string through
        /// ToString.
        /// </summary>
        private SectorModel MapToValue(SqlDataReader reader)
        {
            SectorModel response = new SectorModel
            {
                SectorId = (int)reader["SectorId"],
                SectorName = reader["SectorName"].ToString(),
             };
             return response;
        }
        public async Task InsertSector(SectorModel objSector)
        {

            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspSectorInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@SectorName", objSector.SectorName));
                    // UserId is passed on to the procedure alongside the name; its value is not
                    // checked here.
                    cmd.Parameters.Add(new SqlParameter("@UserId", objSector.UserId));

                    await sql.OpenAsync();
                    // The count of affected rows is discarded, so this method gives no sign of
                    // whether a row was written.
                    await cmd.ExecuteNonQueryAsync();
                }
            }

        }
        public async Task UpdateSector(SectorModel objSector)
        {

            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspSectorUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // SectorId picks the row for udspSectorUpdate to change. If it matches no row,
                    // the call still finishes without error, since the row count is ignored.
                    cmd.Parameters.Add(new SqlParameter("@SectorId", objSector.SectorId));
                    cmd.Parameters.Add(new SqlParameter("@SectorName", objSector.SectorName));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objSector.UserId));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();

                }
            }

        }
        /// <summary>
        /// Deletes through udspSectorDelete. An id that matches nothing raises no error here,
        /// because the affected-row count is discarded.
        /// </summary>
        public async Task DeleteSector(int sectorId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspSectorDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@SectorId", sectorId));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();

                }
            }
        }
       
        /// <summary>
        /// Runs the separate udspSectorDdlSelect procedure and maps its rows with MapValueForDdl.
        /// </summary>
        public async Task<List<SectorModel>> GetSectorForDdl()
        {

            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspSectorDdlSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    List<SectorModel> response = new List<SectorModel>();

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
        /// Reads the same two columns as MapToValue, with the same cast and DBNull behaviour, so
        /// both result sets must include SectorId and SectorName.
        /// </summary>
        private SectorModel MapValueForDdl(SqlDataReader reader)
        {
            SectorModel response = new SectorModel
            {
                SectorId = (int)reader["SectorId"],
                SectorName = reader["SectorName"].ToString(),
             };
             return response;
        }
    }
}
