/*
 * Stores and reads item types in SQL Server through stored procedures, mapping each result row to
 * an ItemTypeModel. The connection string is read from configuration once, in the constructor, and
 * is the only state the methods share. Each public method opens its own connection, runs one
 * procedure and disposes everything before it returns, so the methods can be called in any order.
 * GetAll and GetItemTypeDetails call the same select procedure, and only the detail call passes an
 * id. The list methods collect every row, while the detail method keeps a single model.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using Microsoft.Extensions.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class ItemTypeRepository : IItemTypeRepository
    {
        /// <summary>
        /// Read once, from the "DefaultConnection" entry. Every method builds a new SqlConnection
        /// from this string instead of holding a connection open between calls.
        /// </summary>
        private readonly string _connectionString = null;
        public ItemTypeRepository(IConfiguration configuration)
        {

            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }
        /// <summary>
        /// Sends no parameters and adds one model per row, in the order the reader returns them. An
        /// empty result gives an empty list, never null.
        /// </summary>
        public async Task<List<ItemTypeModel>> GetAll()
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspItemTypeSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    List<ItemTypeModel> response = new List<ItemTypeModel>();
                    // The connection must be open before ExecuteReaderAsync. The reader is read to
                    // the end inside its using block, because the rows cannot be read once the
                    // connection is disposed.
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

        //  Getting ItemType Details for particular ItemType Id by calling Stored Procedure "udspItemTypeSelect"
        public async Task<ItemTypeModel> GetItemTypeDetails(int itemTypeId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspItemTypeSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@ItemTypeId", itemTypeId));
                    // Starting from a new model means the method never returns null. With no
                    // matching row the caller gets this default model. With several rows each one
                    // overwrites the last, so the final row is returned.
                    ItemTypeModel response = new ItemTypeModel();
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

        //  Mapping Database values with ItemTypeModel Properties
        private ItemTypeModel MapToValue(SqlDataReader reader)
        {

            // The (int) cast needs a non-null integer column, so a DBNull value throws
            // InvalidCastException. ToString on DBNull gives an empty string, so a null name
            // becomes "". A missing column name throws IndexOutOfRangeException.
            return new ItemTypeModel()
            {
                ItemTypeId = (int)reader["ItemTypeId"],
                ItemTypeName = reader["ItemTypeName"].ToString(),

            };
        }

        /// <summary>
        /// Sends only the name; no id is passed. Any id the database generates is not read back, so
        /// objItemType is left unchanged.
        /// </summary>
        public async Task InsertItemType(ItemTypeModel objItemType)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspItemTypeInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@ItemTypeName", objItemType.ItemTypeName));
                    await sql.OpenAsync();
                    // The rows-affected count is discarded, so the caller learns of failure only
                    // through an exception.
                    await cmd.ExecuteNonQueryAsync();

                }
            }
        }


        /// <summary>
        /// ItemTypeId picks the row and ItemTypeName is the new value. An id that matches nothing
        /// raises no error in this code.
        /// </summary>
        public async Task UpdateItemType(ItemTypeModel objItemType)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspItemTypeUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@ItemTypeId", objItemType.ItemTypeId));
                    cmd.Parameters.Add(new SqlParameter("@ItemTypeName", objItemType.ItemTypeName));
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// As with update, nothing here reports whether a row with this id existed.
        /// </summary>
        public async Task DeleteItemType(int itemTypeId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspItemTypeDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@ItemTypeId", itemTypeId));
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Uses a separate dropdown procedure and maps each row with MapValueForDdl, which reads
        /// the same two columns as MapToValue.
        /// </summary>
        public async Task<List<ItemTypeModel>> GetItemTypeForDdl()
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspItemTypeDdlSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    List<ItemTypeModel> response = new List<ItemTypeModel>();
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
        /// Reads ItemTypeId and ItemTypeName exactly as MapToValue does, so for the same row both
        /// produce equal models. A column added to one mapper is not picked up by the other.
        /// </summary>
        private ItemTypeModel MapValueForDdl(SqlDataReader reader)
        {

            return new ItemTypeModel()
            {
                ItemTypeId = (int)reader["ItemTypeId"],
                ItemTypeName = reader["ItemTypeName"].ToString()
            };
        }
    }
}
