/*
 * Stores and fetches spare part records in SQL Server by calling stored procedures through
 * ADO.NET, with one procedure per operation. The constructor keeps only the connection string.
 * Each public method builds its own connection and command, opens the connection, runs one
 * procedure, and lets the using blocks close everything before it returns. Read results are walked
 * row by row with a SqlDataReader and copied into DTOs or models by the private mapping methods,
 * which must run while the reader is still open. No public method depends on another having been
 * called first.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    /// <summary>
    /// The connection string is the only state held here, so calls never share a connection,
    /// command or reader.
    /// </summary>
    public class SparePartsRepositoryOld : ISparePartsRepositoryOld
    {
        private readonly string _connectionString;
        public SparePartsRepositoryOld(IConfiguration configuration)
        {


            // The connection string named DefaultConnection is read once and not checked, so a
            // missing entry only shows up when a method tries to open a connection.
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        public async Task<List<SparePartsDtoOld>> GetAll()
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                // No parameter is sent here. GetSparePartsDetails calls this same procedure and
                // passes @SparePartId.
                using (SqlCommand cmd = new SqlCommand("udspSparePartsSelect", sql))
                {
                    // The command text is a procedure name, not a SQL batch. Every method in this
                    // class sets this before executing.
                    cmd.CommandType = CommandType.StoredProcedure;
                    List<SparePartsDtoOld> response = new List<SparePartsDtoOld>();
                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        // Each row is mapped as soon as it is read, because the reader only moves
                        // forward and its values are gone once it advances or is disposed. A
                        // result with no rows returns an empty list, not null.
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
        /// Copies one row into a list DTO. Int, DateTime and bool columns are cast directly, so a
        /// NULL in any of them throws InvalidCastException. String columns go through ToString,
        /// which turns NULL into an empty string. Only WarrantyOrAmcStartDate and Price are checked
        /// with IsDBNull and mapped to null. This mapper also reads MachineName, so the list result
        /// must include that column, or the indexer throws IndexOutOfRangeException.
        /// </summary>
        private SparePartsDtoOld MapToList(SqlDataReader reader)
        {
            return new SparePartsDtoOld
            {
                SparePartId = (int)reader["SparePartId"],
                SparePartName = reader["SparePartName"].ToString(),
                MachineId = (int)reader["MachineId"],
                PurchaseDate = (DateTime)reader["PurchaseDate"],
                Quantity = (int)reader["Quantity"],
                UnderWarrantyOrAmc = (bool)reader["UnderWarrantyOrAmc"],
                WarrantyOrAmcPeriod = reader["WarrantyOrAmcPeriod"].ToString(),

                WarrantyOrAmcStartDate = Convert.IsDBNull(reader["WarrantyOrAmcStartDate"]) ? (DateTime?)null : (DateTime)reader["WarrantyOrAmcStartDate"],
                AssetCode = reader["AssetCode"].ToString(),
                Price = Convert.IsDBNull(reader["Price"]) ? (decimal?)null : (decimal)reader["Price"],
                MachineName = reader["MachineName"].ToString()

            };
        }


        /// <summary>
        /// Each row read overwrites response, so if there are several rows the last one wins. If
        /// there are none, the caller gets a freshly constructed SparePartsModelOld with default
        /// property values instead of null.
        /// </summary>
        public async Task<SparePartsModelOld> GetSparePartsDetails(int sparePartsId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspSparePartsSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@SparePartId", sparePartsId));
                    SparePartsModelOld response = new SparePartsModelOld();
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


        /// <summary>
        /// Handles columns the same way as MapToList but fills SparePartsModelOld and skips
        /// MachineName, so the detail result does not need that column.
        /// </summary>
        private SparePartsModelOld MapToDetail(SqlDataReader reader)
        {
            return new SparePartsModelOld
            {
                SparePartId = (int)reader["SparePartId"],
                SparePartName = reader["SparePartName"].ToString(),
                MachineId = (int)reader["MachineId"],
                PurchaseDate = (DateTime)reader["PurchaseDate"],
                Quantity = (int)reader["Quantity"],
                UnderWarrantyOrAmc = (bool)reader["UnderWarrantyOrAmc"],
                WarrantyOrAmcPeriod = reader["WarrantyOrAmcPeriod"].ToString(),
                WarrantyOrAmcStartDate = Convert.IsDBNull(reader["WarrantyOrAmcStartDate"]) ? (DateTime?)null : (DateTime)reader["WarrantyOrAmcStartDate"],
                AssetCode = reader["AssetCode"].ToString(),
                Price = Convert.IsDBNull(reader["Price"]) ? (decimal?)null : (decimal)reader["Price"],
            };
        }

        /// <summary>
        /// Sends every editable field to the insert procedure. SparePartId is not sent, and nothing
        /// is read back, including any new id.
        /// </summary>
        public async Task InsertSpareParts(SparePartsModelOld objSpareParts)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspSparePartsInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // SqlClient binds stored procedure parameters by name, so each name must match
                    // the procedure's parameter exactly, while the order of the Add calls does not
                    // matter.
                    cmd.Parameters.Add(new SqlParameter("@SparePartName", objSpareParts.SparePartName));
                    cmd.Parameters.Add(new SqlParameter("@MachineId", objSpareParts.MachineId));
                    cmd.Parameters.Add(new SqlParameter("@PurchaseDate", objSpareParts.PurchaseDate));
                    cmd.Parameters.Add(new SqlParameter("@Quantity", objSpareParts.Quantity));
                    cmd.Parameters.Add(new SqlParameter("@UnderWarrantyOrAmc", objSpareParts.UnderWarrantyOrAmc));
                    cmd.Parameters.Add(new SqlParameter("@WarrantyOrAmcPeriod", objSpareParts.WarrantyOrAmcPeriod));
                    cmd.Parameters.Add(new SqlParameter("@WarrantyOrAmcStartDate", objSpareParts.WarrantyOrAmcStartDate));
                    cmd.Parameters.Add(new SqlParameter("@AssetCode", objSpareParts.AssetCode));
                    cmd.Parameters.Add(new SqlParameter("@Price", objSpareParts.Price));
                    await sql.OpenAsync();
                    // The affected-row count returned here is not used.
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        public async Task UpdateSpareParts(SparePartsModelOld objSpareParts)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspSparePartsUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@SparePartId", objSpareParts.SparePartId));
                    cmd.Parameters.Add(new SqlParameter("@SparePartName", objSpareParts.SparePartName));
                    cmd.Parameters.Add(new SqlParameter("@MachineId", objSpareParts.MachineId));
                    cmd.Parameters.Add(new SqlParameter("@PurchaseDate", objSpareParts.PurchaseDate));
                    cmd.Parameters.Add(new SqlParameter("@Quantity", objSpareParts.Quantity));
                    cmd.Parameters.Add(new SqlParameter("@UnderWarrantyOrAmc", objSpareParts.UnderWarrantyOrAmc));
                    cmd.Parameters.Add(new SqlParameter("@WarrantyOrAmcPeriod", objSpareParts.WarrantyOrAmcPeriod));
                    cmd.Parameters.Add(new SqlParameter("@WarrantyOrAmcStartDate", objSpareParts.WarrantyOrAmcStartDate));
                    cmd.Parameters.Add(new SqlParameter("@AssetCode", objSpareParts.AssetCode));
                    cmd.Parameters.Add(new SqlParameter("@Price", objSpareParts.Price));
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Deletes by id alone. The affected-row count is not read, so the caller gets no result
        /// back.
        /// </summary>
        public async Task DeleteSpareParts(int sparePartsId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspSparePartsDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@SparePartId", sparePartsId));
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        public async Task<List<SparePartsDropdownModel>> GetSparePartsForDdl(int machinesId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspSparePartsDdlSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@MachineId", machinesId));
                    List<SparePartsDropdownModel> response = new List<SparePartsDropdownModel>();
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
        /// Unlike MapToList, Price is cast straight to decimal here, so a NULL price in this result
        /// throws InvalidCastException instead of mapping to null.
        /// </summary>
        private SparePartsDropdownModel MapValueForDdl(SqlDataReader reader)
        {
            return new SparePartsDropdownModel
            {
                SparePartId = (int)reader["SparePartId"],
                SparePartName = reader["SparePartName"].ToString(),
                Price = (decimal)reader["Price"],
            };
        }


    }
}
