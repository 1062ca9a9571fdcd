/*
 * Reads and writes material and machine requisition detail rows in SQL Server, entirely through
 * stored procedures, one per operation. Each public method opens its own connection from the
 * connection string captured at construction, runs one command, and disposes both before
 * returning, so the only thing calls share is that string. The two list queries shape each row
 * into a DTO through MapToList. The single-row lookup shapes its row through MapToDetail into the
 * model used for editing. Insert, update and delete pass values as parameters and return nothing,
 * so callers re-query to see the effect.
 */
namespace TordaVan.Api.Data.Services
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Threading.Tasks;
    using TordaVan.Api.Data.Interfaces;
    using TordaVan.Api.DataTransferObjects;
    using TordaVan.Api.Models;
    using Microsoft.Extensions.Configuration;

    /// <summary>
    /// Holds no per-call state, only a readonly connection string, so one instance can run several
    /// calls at once, each on its own connection.
    /// </summary>
    public class MaterialAndMachineRequisitionDetailRepository : IMaterialAndMachineRequisitionDetailRepository
    {
        private readonly string _connectionString;
        public MaterialAndMachineRequisitionDetailRepository(IConfiguration configuration)
        {
            // If no connection string named DefaultConnection exists, the constructor still
            // succeeds and stores null; the failure shows up only when a method first opens a
            // connection.
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// Returns the detail lines of one requisition in the order the procedure emits them; an id
        /// with no lines yields an empty list, never null.
        /// </summary>
        public async Task<List<MaterialAndMachineRequisitionDetailDto>> GetAll(int requisitionId)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspMaterialAndMachineRequisitionDetailSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // Only @RequisitionId is sent here, while the single-row lookup calls this
                    // same procedure with @RequisitionDetailId instead, so both readers depend on
                    // it accepting either parameter alone.
                    cmd.Parameters.Add(new SqlParameter("@RequisitionId", requisitionId));
                    List<MaterialAndMachineRequisitionDetailDto> response = new List<MaterialAndMachineRequisitionDetailDto>();
                    // The command is fully built before the connection opens; the nested using
                    // blocks close the reader before the connection, and close the connection too
                    // if reading throws midway.
                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        while (await reader.ReadAsync())
                    {
                        // Mapping happens while the reader is positioned on the row, so it must
                        // finish before the next ReadAsync moves on.
                        response.Add(MapToList(reader));
                    }
                    return response;
                }
            }
        }

        /// <summary>
        /// Maps the current row by column name, so the procedure's result must contain every column
        /// used here or indexing throws. RequisitionDetailId, RequisitionId, ItemId and CompanyId
        /// are cast directly and throw on NULL. Other numeric columns turn NULL into a null
        /// property. Every cast unboxes, so the SQL type must match exactly: int columns for int?,
        /// decimal for decimal?; a bigint or float column throws InvalidCastException. ItemName,
        /// ItemTypeName and UnitName use ToString, so a NULL there becomes an empty string rather
        /// than null.
        /// </summary>
        private MaterialAndMachineRequisitionDetailDto MapToList(SqlDataReader reader)
        {
            // Example: a row with UnitRate NULL, Amount 250.00 and TotalIssuedQuantity 3 gives
            // UnitRate null, Amount 250.00m and TotalIssuedQuantity 3.
            return new MaterialAndMachineRequisitionDetailDto
            {
                RequisitionDetailId = (int)reader["RequisitionDetailId"],
                RequisitionId = (int)reader["RequisitionId"],
                ItemTypeId = Convert.IsDBNull(reader["ItemTypeId"]) ? null : (int?)reader["ItemTypeId"],
                RequiredQuantity = Convert.IsDBNull(reader["RequiredQuantity"]) ? null : (int?)reader["RequiredQuantity"],
                UnitOfMeasurementId = Convert.IsDBNull(reader["UnitOfMeasurementId"]) ? null : (int?)reader["UnitOfMeasurementId"],
                UnitRate = Convert.IsDBNull(reader["UnitRate"]) ? null : (decimal?)reader["UnitRate"],
                Amount = Convert.IsDBNull(reader["Amount"]) ? null : (decimal?)reader["Amount"],
                ItemId = (int)reader["ItemId"],
                ItemName = reader["ItemName"].ToString(),
                ItemTypeName = reader["ItemTypeName"].ToString(),
                UnitName = reader["UnitName"].ToString(),
                TotalIssuedQuantity = Convert.IsDBNull(reader["TotalIssuedQuantity"]) ? null : (int?)reader["TotalIssuedQuantity"],
                RemainingQuantity = Convert.IsDBNull(reader["RemainingQuantity"]) ? null : (int?)reader["RemainingQuantity"],
                ConsumableId = Convert.IsDBNull(reader["ConsumableId"]) ? null : (int?)reader["ConsumableId"],
                MachineId = Convert.IsDBNull(reader["MachineId"]) ? null : (int?)reader["MachineId"],
                AccessoryId = Convert.IsDBNull(reader["AccessoryId"]) ? null : (int?)reader["AccessoryId"],
                SparePartsId = Convert.IsDBNull(reader["SparePartsId"]) ? null : (int?)reader["SparePartsId"],
                CompanyId = (int)reader["CompanyId"],
                GoodsAmount = Convert.IsDBNull(reader["GoodsAmount"]) ? null : (decimal?)reader["GoodsAmount"],
                GoodsBudget = Convert.IsDBNull(reader["GoodsBudget"]) ? null : (decimal?)reader["GoodsBudget"],
                MachineryAmount = Convert.IsDBNull(reader["MachineryAmount"]) ? null : (decimal?)reader["MachineryAmount"],
                MachineryBudget = Convert.IsDBNull(reader["MachineryBudget"]) ? null : (decimal?)reader["MachineryBudget"]
            };
        }


        /// <summary>
        /// Loads one detail line for editing. response starts as a fresh model, so when no row
        /// matches, the caller gets that object as its parameterless constructor left it, not null;
        /// only its field values reveal the miss. If several rows come back, each overwrites the
        /// previous one and the last is returned.
        /// </summary>
        public async Task<MaterialAndMachineRequisitionDetailModel> GetMaterialAndMachineRequisitionDetailDetails(int requisitionDetailIdId)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspMaterialAndMachineRequisitionDetailSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@RequisitionDetailId", requisitionDetailIdId));
                    var response = new MaterialAndMachineRequisitionDetailModel();
                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        while (await reader.ReadAsync())
                        {
                            // Replaces rather than accumulates, which is why a multi-row result
                            // keeps only the final row.
                            response = MapToDetail(reader);
                        }
                    return response;
                }
            }
        }

        /// <summary>
        /// Maps a row to the editing model. It reads the group, type, latest-rate and purchase-rate
        /// columns that the list DTO lacks, and skips the name and issued or remaining quantity
        /// columns. The same exact-type and NULL rules as MapToList apply, with
        /// RequisitionDetailId, RequisitionId and CompanyId required non-null.
        /// </summary>
        private MaterialAndMachineRequisitionDetailModel MapToDetail(SqlDataReader reader)
        {
            return new MaterialAndMachineRequisitionDetailModel
            {
                RequisitionDetailId = (int)reader["RequisitionDetailId"],
                RequisitionId = (int)reader["RequisitionId"],
                ItemTypeId = Convert.IsDBNull(reader["ItemTypeId"]) ? null : (int?)reader["ItemTypeId"],
                ConsumableId = Convert.IsDBNull(reader["ConsumableId"]) ? null : (int?)reader["ConsumableId"],
                MachineId = Convert.IsDBNull(reader["MachineId"]) ? null : (int?)reader["MachineId"],
                AccessoryId = Convert.IsDBNull(reader["AccessoryId"]) ? null : (int?)reader["AccessoryId"],
                SparePartsId = Convert.IsDBNull(reader["SparePartsId"]) ? null : (int?)reader["SparePartsId"],
                RequiredQuantity = Convert.IsDBNull(reader["RequiredQuantity"]) ? null : (int?)reader["RequiredQuantity"],
                UnitOfMeasurementId = Convert.IsDBNull(reader["UnitOfMeasurementId"]) ? null : (int?)reader["UnitOfMeasurementId"],
                UnitRate = Convert.IsDBNull(reader["UnitRate"]) ? null : (decimal?)reader["UnitRate"],
                Amount = Convert.IsDBNull(reader["Amount"]) ? null : (decimal?)reader["Amount"],
                MachineGroupId = Convert.IsDBNull(reader["MachineGroupId"]) ? null : (int?)reader["MachineGroupId"],
                MachineTypeId = Convert.IsDBNull(reader["MachineTypeId"]) ? null : (int?)reader["MachineTypeId"],
                StockGroupId = Convert.IsDBNull(reader["StockGroupId"]) ? null : (int?)reader["StockGroupId"],
                LatestRate = Convert.IsDBNull(reader["LatestRate"]) ? null : (decimal?)reader["LatestRate"],
                PurchaseRate = Convert.IsDBNull(reader["PurchaseRate"]) ? null : (decimal?)reader["PurchaseRate"],
                CompanyId = (int)reader["CompanyId"],
                GoodsAmount = Convert.IsDBNull(reader["GoodsAmount"]) ? null : (decimal?)reader["GoodsAmount"],
                GoodsBudget = Convert.IsDBNull(reader["GoodsBudget"]) ? null : (decimal?)reader["GoodsBudget"],
                MachineryAmount = Convert.IsDBNull(reader["MachineryAmount"]) ? null : (decimal?)reader["MachineryAmount"],
                MachineryBudget = Convert.IsDBNull(reader["MachineryBudget"]) ? null : (decimal?)reader["MachineryBudget"],
            };
        }

        public async Task InsertMaterialAndMachineRequisitionDetail(MaterialAndMachineRequisitionDetailModel objMaterialAndMachineRequisitionDetail)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspMaterialAndMachineRequisitionDetailInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // These parameters match the Update call apart from @RequisitionDetailId, so a
                    // field added to one procedure has to be added in both methods.
                    cmd.Parameters.Add(new SqlParameter("@RequisitionId", objMaterialAndMachineRequisitionDetail.RequisitionId));
                    cmd.Parameters.Add(new SqlParameter("@ItemTypeId", objMaterialAndMachineRequisitionDetail.ItemTypeId));
                    cmd.Parameters.Add(new SqlParameter("@ConsumableId", objMaterialAndMachineRequisitionDetail.ConsumableId));
                    cmd.Parameters.Add(new SqlParameter("@MachineId", objMaterialAndMachineRequisitionDetail.MachineId));
                    cmd.Parameters.Add(new SqlParameter("@AccessoryId", objMaterialAndMachineRequisitionDetail.AccessoryId));
                    cmd.Parameters.Add(new SqlParameter("@SparePartsId", objMaterialAndMachineRequisitionDetail.SparePartsId));
                    cmd.Parameters.Add(new SqlParameter("@RequiredQuantity", objMaterialAndMachineRequisitionDetail.RequiredQuantity));
                    cmd.Parameters.Add(new SqlParameter("@UnitOfMeasurementId", objMaterialAndMachineRequisitionDetail.UnitOfMeasurementId));
                    cmd.Parameters.Add(new SqlParameter("@UnitRate", objMaterialAndMachineRequisitionDetail.UnitRate));
                    cmd.Parameters.Add(new SqlParameter("@Amount", objMaterialAndMachineRequisitionDetail.Amount));
                    // UserId goes to the procedure, but neither mapper reads a UserId column back.
                    cmd.Parameters.Add(new SqlParameter("@UserId", objMaterialAndMachineRequisitionDetail.UserId));
                    await sql.OpenAsync();
                    // The affected-row count returned here is discarded.
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        public async Task UpdateMaterialAndMachineRequisitionDetail(MaterialAndMachineRequisitionDetailModel objMaterialAndMachineRequisitionDetail)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspMaterialAndMachineRequisitionDetailUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@RequisitionDetailId", objMaterialAndMachineRequisitionDetail.RequisitionDetailId));
                    cmd.Parameters.Add(new SqlParameter("@RequisitionId", objMaterialAndMachineRequisitionDetail.RequisitionId));
                    cmd.Parameters.Add(new SqlParameter("@ItemTypeId", objMaterialAndMachineRequisitionDetail.ItemTypeId));
                    cmd.Parameters.Add(new SqlParameter("@ConsumableId", objMaterialAndMachineRequisitionDetail.ConsumableId));
                    cmd.Parameters.Add(new SqlParameter("@MachineId", objMaterialAndMachineRequisitionDetail.MachineId));
                    cmd.Parameters.Add(new SqlParameter("@AccessoryId", objMaterialAndMachineRequisitionDetail.AccessoryId));
                    cmd.Parameters.Add(new SqlParameter("@SparePartsId", objMaterialAndMachineRequisitionDetail.SparePartsId));
                    cmd.Parameters.Add(new SqlParameter("@RequiredQuantity", objMaterialAndMachineRequisitionDetail.RequiredQuantity));
                    cmd.Parameters.Add(new SqlParameter("@UnitOfMeasurementId", objMaterialAndMachineRequisitionDetail.UnitOfMeasurementId));
                    cmd.Parameters.Add(new SqlParameter("@UnitRate", objMaterialAndMachineRequisitionDetail.UnitRate));
                    cmd.Parameters.Add(new SqlParameter("@Amount", objMaterialAndMachineRequisitionDetail.Amount));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objMaterialAndMachineRequisitionDetail.UserId));
                    await sql.OpenAsync();
                    // The affected-row count is discarded, so an id that matches no row completes
                    // without an error reaching the caller.
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Removes one detail line by its id alone; nothing identifying the parent requisition is
        /// passed.
        /// </summary>
        public async Task DeleteMaterialAndMachineRequisitionDetail(int requisitionDetailId)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspMaterialAndMachineRequisitionDetailDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@RequisitionDetailId", requisitionDetailId));
                    await sql.OpenAsync();
                    // As with update, the row count is ignored, so deleting an id that no longer
                    // exists finishes quietly.
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Lists detail lines for a delivery challan, keyed by a consignee requisition id rather
        /// than a requisition id. Rows go through MapToList, so this procedure's result must supply
        /// the same columns, with the same types and non-null rules, as the list procedure used by
        /// GetAll.
        /// </summary>
        public async Task<List<MaterialAndMachineRequisitionDetailDto>> GetMaterialandMachineDetailSelectForDeliveryChallan(int consigneeRequisitionId)
        {
            using (var sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspMaterialAndMachineRequisitionDetailSelectForDeliveryChallan", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@ConsigneeRequisitionId", consigneeRequisitionId));
                    // The collection expression creates an empty List, the same as the constructor
                    // call in GetAll.
                    List<MaterialAndMachineRequisitionDetailDto> response = [];
                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        while (await reader.ReadAsync())
                        {
                            // An empty result leaves the list empty; the caller always gets a list
                            // back.
                            response.Add(MapToList(reader));
                        }
                    return response;
                }
            }
        }
    }
}
