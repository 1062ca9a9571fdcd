/*
 * Stores and fetches stock group records in SQL Server by calling stored procedures through
 * ADO.NET, with one procedure per operation. Each public method opens its own connection from the
 * stored connection string, runs a single command, and disposes the connection before returning,
 * so that string is the only shared state. GetAll and GetStockGroupDetails share the
 * udspStockGroupSelect procedure and the MapToValue mapper, while the dropdown query has its own
 * procedure and mapper. Inserts and updates send a user id along with the name, but reads map only
 * the id and name back.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using Microsoft.EntityFrameworkCore;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class StockGroupRepository : IStockGroupRepository
    {
        private readonly string _connectionString;
        public StockGroupRepository(IConfiguration configuration)
        {
            // Read once here. Every method creates a fresh SqlConnection from this value.
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        public async Task<List<StockGroupModel>> GetAll()
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspStockGroupSelect", sql))
                {
                    // The command text is a procedure name, so the command type must be
                    // StoredProcedure for it to run as a call.
                    cmd.CommandType = CommandType.StoredProcedure;
                    List<StockGroupModel> response = new List<StockGroupModel>();
                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        // Rows are copied while the reader is still open. A result with no rows
                        // returns an empty list.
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
        /// Each row read replaces response, so the last row wins. With no rows, the caller gets a
        /// new StockGroupModel with default values rather than null.
        /// </summary>
        public async Task<StockGroupModel> GetStockGroupDetails(int stockGroupId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspStockGroupSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@StockGroupId", stockGroupId));
                    StockGroupModel response = new StockGroupModel();
                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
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
        /// A NULL StockGroupId throws InvalidCastException on the cast. A NULL StockGroupName
        /// becomes an empty string through ToString. UserId is not read, so models returned by
        /// reads keep its default value.
        /// </summary>
        private StockGroupModel MapToValue(SqlDataReader reader)
        {
            return new StockGroupModel
            {
                StockGroupId = (int)reader["StockGroupId"],
                StockGroupName = reader["StockGroupName"].ToString(),


            };
        }

        public async Task InsertStockGroup(StockGroupModel objStockGroup)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspStockGroupInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@StockGroupName", objStockGroup.StockGroupName));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objStockGroup.UserId));
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Sends the id that selects the row along with the new name and UserId. The affected-row
        /// count is not read.
        /// </summary>
        public async Task UpdateStockGroup(StockGroupModel objStockGroup)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspStockGroupUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@StockGroupId", objStockGroup.StockGroupId));
                    cmd.Parameters.Add(new SqlParameter("@StockGroupName", objStockGroup.StockGroupName));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objStockGroup.UserId));
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }


        /// <summary>
        /// Deletes by id only, and nothing is returned to the caller.
        /// </summary>
        public async Task DeleteStockGroup(int stockGroupId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspStockGroupDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@StockGroupId", stockGroupId));
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Takes no parameters and returns every row the dropdown procedure yields, or an empty
        /// list if it yields none.
        /// </summary>
        public async Task<List<StockGroupModel>> GetStockGroupForDdl()
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspStockGroupDdlSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    List<StockGroupModel> response = new List<StockGroupModel>();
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
        /// Fills the same two fields as MapToValue, but from the dropdown procedure's result, so
        /// that result must contain StockGroupId and StockGroupName columns or the indexer throws
        /// IndexOutOfRangeException.
        /// </summary>
        private StockGroupModel MapValueForDdl(SqlDataReader reader)
        {
            return new StockGroupModel
            {
                StockGroupId = (int)reader["StockGroupId"],
                StockGroupName = reader["StockGroupName"].ToString(),
            };

        }
    }
}
