/*
 * Reads and writes consumable records in SQL Server through stored procedures, using a connection
 * string read once at construction. Each public method opens its own connection and command, and
 * using blocks dispose them when the call ends, so calls share no connection state and need no
 * particular order. Reads move through a SqlDataReader row by row, and a private mapper turns each
 * row's columns into a DTO or model. Writes send the model's fields as parameters and run the
 * procedure without reading any results. One select procedure serves both the company-wide list
 * and the single-record lookup, told apart only by which parameter is sent.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using TordaVan.Api.Data.Interfaces;
using Microsoft.Extensions.Configuration;

namespace TordaVan.Api.Data.Services
{
    public class ConsumableRepository : IConsumableRepository
    {
        /// <summary>
        /// Connection string named DefaultConnection, fixed for the repository's lifetime and used
        /// by every method.
        /// </summary>
        private readonly string _connectionString;
        public ConsumableRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }
        /// <summary>
        /// Returns one DTO per row the select procedure yields for the company, in reader order, or
        /// an empty list when no rows come back.
        /// </summary>
        public async Task<List<ConsumableDto>> GetAll(int companyId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            using (SqlCommand cmd = new SqlCommand("udspConsumableSelect", sql))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                // Only @CompanyId is sent. GetConsumableDetails sends only @ConsumableId to this
                // same procedure, so the procedure decides which filter applies.
                cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));

                List<ConsumableDto> response = new List<ConsumableDto>();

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
        /// <summary>
        /// Maps the current reader row, including the joined names and DetailCount, to a list DTO.
        /// The direct (int) casts throw InvalidCastException if a column holds DBNull, so HsnCode
        /// is the only nullable field. ToString turns a DBNull name into an empty string.
        /// </summary>
        private ConsumableDto MapToList(SqlDataReader reader)
        {
            var model = new ConsumableDto
            {
                ConsumableId = (int)reader["ConsumableId"],
                StockGroupId = (int)reader["StockGroupId"],
                CompanyId = (int)reader["CompanyId"],
                VendorId = (int)reader["VendorId"],
                ConsumableName = reader["ConsumableName"].ToString(),
                UnitId = (int)reader["UnitId"],
                HsnCode = Convert.IsDBNull(reader["HsnCode"]) ? null : (int?)reader["HsnCode"],
                StockGroupName = reader["StockGroupName"].ToString(),
                UnitName = reader["UnitName"].ToString(),
                CompanyName = reader["CompanyName"].ToString(),
                DetailCount = (int)reader["DetailCount"],
                VendorName = reader["VendorName"].ToString(),
            };
            return model;
        }
        /// <summary>
        /// Looks up a single consumable by id through the same select procedure GetAll uses,
        /// mapping the row with MapToDetail.
        /// </summary>
        public async Task<ConsumableModel> GetConsumableDetails(int consumableId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            using (SqlCommand cmd = new SqlCommand("udspConsumableSelect", sql))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@ConsumableId", consumableId));

                ConsumableModel response = new ConsumableModel();

                await sql.OpenAsync();
                using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                {
                    while (await reader.ReadAsync())
                    {
                        // Each row overwrites the previous result, so if several rows come back
                        // the last one wins. With no rows, the empty ConsumableModel created above
                        // is returned rather than null, with default values such as ConsumableId
                        // 0.
                        response = MapToDetail(reader);
                    }
                }

                return response;
            }
        }
        /// <summary>
        /// Maps only the editable fields. Any name columns the procedure returns, which MapToList
        /// reads, are ignored here.
        /// </summary>
        private ConsumableModel MapToDetail(SqlDataReader reader)
        {
            var model = new ConsumableModel
            {
                ConsumableId = (int)reader["ConsumableId"],
                StockGroupId = (int)reader["StockGroupId"],
                CompanyId = (int)reader["CompanyId"],
                VendorId = (int)reader["VendorId"],
                ConsumableName = reader["ConsumableName"].ToString(),
                UnitId = (int)reader["UnitId"],
                HsnCode = Convert.IsDBNull(reader["HsnCode"]) ? null : (int?)reader["HsnCode"],
            };
            return model;
        }
        public async Task InsertConsumable(ConsumableModel objConsumable)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            using (SqlCommand cmd = new SqlCommand("udspConsumableInsert", sql))
            {
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.Add(new SqlParameter("@StockGroupId", objConsumable.StockGroupId));
                cmd.Parameters.Add(new SqlParameter("@CompanyId", objConsumable.CompanyId));
                cmd.Parameters.Add(new SqlParameter("@VendorId", objConsumable.VendorId));
                cmd.Parameters.Add(new SqlParameter("@ConsumableName", objConsumable.ConsumableName));
                cmd.Parameters.Add(new SqlParameter("@UnitId", objConsumable.UnitId));
                // The cast to object lets ?? replace a null HsnCode with DBNull.Value. ADO.NET
                // treats a parameter whose Value is null as not supplied, so without this the
                // procedure would not receive an explicit SQL NULL.
                cmd.Parameters.Add(new SqlParameter("@HsnCode", (object)objConsumable.HsnCode ?? DBNull.Value));
                // No @ConsumableId is sent on insert, so the procedure alone determines the new
                // row's key.
                cmd.Parameters.Add(new SqlParameter("@UserId", objConsumable.UserId));

                await sql.OpenAsync();
                await cmd.ExecuteNonQueryAsync();
            }
        }
        public async Task UpdateConsumable(ConsumableModel objConsumable)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            using (SqlCommand cmd = new SqlCommand("udspConsumableUpdate", sql))
            {
                cmd.CommandType = CommandType.StoredProcedure;

                // Update sends the same parameters as insert, plus @ConsumableId to choose the
                // row.
                cmd.Parameters.Add(new SqlParameter("@ConsumableId", objConsumable.ConsumableId));
                cmd.Parameters.Add(new SqlParameter("@StockGroupId", objConsumable.StockGroupId));
                cmd.Parameters.Add(new SqlParameter("@CompanyId", objConsumable.CompanyId));
                cmd.Parameters.Add(new SqlParameter("@VendorId", objConsumable.VendorId));
                cmd.Parameters.Add(new SqlParameter("@ConsumableName", objConsumable.ConsumableName));
                cmd.Parameters.Add(new SqlParameter("@UnitId", objConsumable.UnitId));
                cmd.Parameters.Add(new SqlParameter("@HsnCode", (object)objConsumable.HsnCode ?? DBNull.Value));
                cmd.Parameters.Add(new SqlParameter("@UserId", objConsumable.UserId));

                await sql.OpenAsync();
                await cmd.ExecuteNonQueryAsync();
            }
        }
        /// <summary>
        /// Deletes by id alone. The call returns normally whether or not a row matched, because the
        /// affected-row count from ExecuteNonQueryAsync is discarded.
        /// </summary>
        public async Task DeleteConsumable(int consumableId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            using (SqlCommand cmd = new SqlCommand("udspConsumableDelete", sql))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@ConsumableId", consumableId));

                await sql.OpenAsync();
                await cmd.ExecuteNonQueryAsync();
            }
        }
        /// <summary>
        /// Returns id, name, rates and unit for consumables that match both the stock group and the
        /// company. The list is empty when nothing matches.
        /// </summary>
        public async Task<List<ConsumableModelForDdl>> GetConsumableForDdl(int stockGroupId, int companyId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            using (SqlCommand cmd = new SqlCommand("udspConsumableDdlSelect", sql))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@StockGroupId", stockGroupId));
                cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));

                List<ConsumableModelForDdl> response = new List<ConsumableModelForDdl>();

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
        /// <summary>
        /// Mrp may be DBNull and then maps to null. PurchaseRate is cast directly and throws
        /// InvalidCastException if that column holds DBNull.
        /// </summary>
        private ConsumableModelForDdl MapValueForDdl(SqlDataReader reader)
        {
            var model = new ConsumableModelForDdl
            {
                ConsumableId = (int)reader["ConsumableId"],
                ConsumableName = reader["ConsumableName"].ToString(),
                Mrp = Convert.IsDBNull(reader["Mrp"]) ? null : (decimal?)reader["Mrp"],
                PurchaseRate = (decimal)reader["PurchaseRate"],
                UnitId = (int)reader["UnitId"],
                UnitName = reader["UnitName"].ToString()
            };
            return model;
        }
    }
}
