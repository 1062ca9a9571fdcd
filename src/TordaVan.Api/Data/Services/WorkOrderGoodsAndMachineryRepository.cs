/*
 * Reads and writes work-order goods-and-machinery lines in SQL Server by calling stored procedures
 * through SqlClient. Every public method opens its own connection, binds parameters, runs one
 * procedure and disposes the connection before it returns, so no connection or transaction is
 * shared between calls. The three reads all call the same select procedure with different
 * parameter sets, and each hands rows to its own private mapper that expects a different set of
 * columns. Inserts, updates and deletes run their procedures as non-queries and return nothing.
 * Database errors are not caught and reach the caller as exceptions.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace TordaVan.Api.Data.Services
{
    /// <summary>
    /// Holds no state besides the connection string, so one instance can serve concurrent calls,
    /// each on its own connection.
    /// </summary>
    public class WorkOrderGoodsAndMachineryRepository : IWorkOrderGoodsAndMachineryRepository
    {
        /// <summary>
        /// Read once at construction; if the "DefaultConnection" entry is absent this is null and
        /// the failure only shows up when a method first opens a connection.
        /// </summary>
        private readonly string _connectionString;

        public WorkOrderGoodsAndMachineryRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// Returns every row the select procedure yields for this work order and type pair, in the
        /// order the procedure returns them; no rows gives an empty list, never null.
        /// </summary>
        public async Task<List<WorkOrderGoodsAndMachineryDto>> GetAll(int workOrderId, int workOrderTypeId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspWorkOrderGoodsAndMachineriesSelect", sql))
                {
                    // Without StoredProcedure the text would run as a plain batch and the named
                    // parameters would not bind to the procedure.
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", workOrderId));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderTypeId", workOrderTypeId));
                    List<WorkOrderGoodsAndMachineryDto> response = new List<WorkOrderGoodsAndMachineryDto>();

                    // The connection is opened only after the command is fully built, so it stays
                    // open just for execution and reading; the using blocks close it even when a
                    // read or mapping step throws.
                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            // One DTO per row; a mapping exception stops the loop and discards
                            // rows already read, because the list is never returned.
                            response.Add(MapToList(reader));
                        }
                    }
                    return response;
                }
            }

        }

        /// <summary>
        /// Unboxing casts need the exact column type: an int cast on a bigint column, or a decimal
        /// cast on a float column, throws InvalidCastException. Columns cast straight to int or
        /// bool (GoodsMachineryId, WorkOrderId, WorkOrderTypeId, IsAmendment) must never be NULL,
        /// while the others are checked with IsDBNull first. Text columns use ToString, so a NULL
        /// becomes an empty string rather than null.
        /// </summary>
        private WorkOrderGoodsAndMachineryDto MapToList(SqlDataReader reader)
        {
            // Looking up a column name the result set lacks throws IndexOutOfRangeException, so
            // the procedure's output for these parameters must contain every name below.
            return new WorkOrderGoodsAndMachineryDto()
            {
                GoodsMachineryId = (int)reader["GoodsMachineryId"],
                WorkOrderId = (int)reader["WorkOrderId"],
                WorkOrderTypeId = (int)reader["WorkOrderTypeId"],
                PayType = reader["PayType"].ToString(),
                ItemTypeId = !Convert.IsDBNull(reader["ItemTypeId"]) ? (int?)reader["ItemTypeId"] : null,
                ItemTypeName = reader["ItemTypeName"].ToString(),
                ItemId = !Convert.IsDBNull(reader["ItemId"]) ? (int?)reader["ItemId"] : null,
                ItemName = reader["ItemName"].ToString(),
                UnitRate = !Convert.IsDBNull(reader["UnitRate"]) ? (decimal?)reader["UnitRate"] : null,
                Quantity = !Convert.IsDBNull(reader["Quantity"]) ? (int?)reader["Quantity"] : null,
                UnitOfMeasurementId = !Convert.IsDBNull(reader["UnitOfMeasurementId"]) ? (int?)reader["UnitOfMeasurementId"] : null,
                Amount = !Convert.IsDBNull(reader["Amount"]) ? (decimal?)reader["Amount"] : null,
                TotalBudget = !Convert.IsDBNull(reader["TotalBudget"]) ? (decimal?)reader["TotalBudget"] : null,
                WorkOrderTypeName = reader["WorkOrderTypeName"].ToString(),
                WorkOrderNo = reader["WorkOrderNo"].ToString(),
                UnitName = reader["UnitName"].ToString(),
                IsAmendment = (bool)reader["IsAmendment"],
                Remarks = reader["Remarks"].ToString(),
                LatestRate = !Convert.IsDBNull(reader["LatestRate"]) ? (decimal?)reader["LatestRate"] : null,
                MachineGroupId = !Convert.IsDBNull(reader["MachineGroupId"]) ? (int?)reader["MachineGroupId"] : null,
                MachineGroup = reader["MachineGroup"].ToString(),
                MachineTypeId = !Convert.IsDBNull(reader["MachineTypeId"]) ? (int?)reader["MachineTypeId"] : null,
                MachineType = reader["MachineType"].ToString(),
                StockGroupId = !Convert.IsDBNull(reader["StockGroupId"]) ? (int?)reader["StockGroupId"] : null,
                StockGroup = reader["StockGroup"].ToString(),
                SiteName = reader["SiteName"].ToString()
            };
        }

        public async Task<List<MaterialAndMachineRequisitionListModel>> GetListForRequisition(int workOrderId, DateTime requisitionDate)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspWorkOrderGoodsAndMachineriesSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", workOrderId));
                    // The parameter type is inferred from the DateTime value as SQL datetime,
                    // whose range starts in 1753, so passing DateTime.MinValue fails when the
                    // command executes.
                    cmd.Parameters.Add(new SqlParameter("@RequisitionDate", requisitionDate));

                    List<MaterialAndMachineRequisitionListModel> response = new List<MaterialAndMachineRequisitionListModel>();

                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            response.Add(MapToListForRequisition(reader));
                        }
                    }
                    return response;
                }
            }

        }

        /// <summary>
        /// WorkOrderId, WorkOrderTypeId and DetailsCount are cast without a NULL check and must
        /// always hold an int; every other numeric field becomes null when its column is NULL.
        /// </summary>
        private MaterialAndMachineRequisitionListModel MapToListForRequisition(SqlDataReader reader)
        {
            return new MaterialAndMachineRequisitionListModel()
            {
                WorkOrderId = (int)reader["WorkOrderId"],
                ItemTypeId = !Convert.IsDBNull(reader["ItemTypeId"]) ? (int?)reader["ItemTypeId"] : null,
                ItemTypeName = reader["ItemTypeName"].ToString(),
                ItemId = !Convert.IsDBNull(reader["ItemId"]) ? (int?)reader["ItemId"] : null,
                ItemName = reader["ItemName"].ToString(),
                UnitRate = !Convert.IsDBNull(reader["UnitRate"]) ? (decimal?)reader["UnitRate"] : null,
                RequiredQuantity = !Convert.IsDBNull(reader["RequiredQuantity"]) ? (int?)reader["RequiredQuantity"] : null,
                UnitOfMeasurementId = !Convert.IsDBNull(reader["UnitOfMeasurementId"]) ? (int?)reader["UnitOfMeasurementId"] : null,
                Amount = !Convert.IsDBNull(reader["Amount"]) ? (decimal?)reader["Amount"] : null,
                UnitName = reader["UnitName"].ToString(),
                LatestRate = !Convert.IsDBNull(reader["LatestRate"]) ? (decimal?)reader["LatestRate"] : null,
                PurchaseRate = !Convert.IsDBNull(reader["PurchaseRate"]) ? (decimal?)reader["PurchaseRate"] : null,
                TotalBudget = !Convert.IsDBNull(reader["TotalBudget"]) ? (decimal?)reader["TotalBudget"] : null,
                WorkOrderTypeId = (int)reader["WorkOrderTypeId"],
                MachineId = !Convert.IsDBNull(reader["MachineId"]) ? (int?)reader["MachineId"] : null,
                WorkOrderTypeName = reader["WorkOrderTypeName"].ToString(),
                GoodsTotalBudget = !Convert.IsDBNull(reader["GoodsTotalBudget"]) ? (decimal?)reader["GoodsTotalBudget"] : null,
                MachineriesTotalBudget = !Convert.IsDBNull(reader["MachineriesTotalBudget"]) ? (decimal?)reader["MachineriesTotalBudget"] : null,
                RequisitionNo = reader["RequisitionNo"].ToString(),
                DetailsCount = (int)reader["DetailsCount"]
            };
        }

        /// <summary>
        /// Looks up a single line by its id. When no row matches, the result is a new,
        /// default-constructed model rather than null, so callers cannot tell "not found" from a
        /// record whose fields are all defaults except by checking the id.
        /// </summary>
        public async Task<WorkOrderGoodsAndMachineryModel> GetWorkOrderGoodsAndMachineryDetails(int workOrderGoodsAndMachineryId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspWorkOrderGoodsAndMachineriesSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@GoodsMachineryId", workOrderGoodsAndMachineryId));

                    WorkOrderGoodsAndMachineryModel response = new WorkOrderGoodsAndMachineryModel();

                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            // Each row replaces the previous result, so if the procedure returned
                            // several rows the last one wins.
                            response = MapToDetail(reader);
                        }
                    }
                    return response;
                }
            }

        }

        /// <summary>
        /// Unlike the list mappers it reads the separate consumable, machine, spare-part and
        /// accessory id columns and no display names, matching the fields that Insert and Update
        /// send back.
        /// </summary>
        private WorkOrderGoodsAndMachineryModel MapToDetail(SqlDataReader reader)
        {
            return new WorkOrderGoodsAndMachineryModel()
            {
                GoodsMachineryId = (int)reader["GoodsMachineryId"],
                WorkOrderId = (int)reader["WorkOrderId"],
                WorkOrderTypeId = (int)reader["WorkOrderTypeId"],
                PayType = reader["PayType"].ToString(),
                ItemTypeId = !Convert.IsDBNull(reader["ItemTypeId"]) ? (int?)reader["ItemTypeId"] : null,
                ConsumableId = !Convert.IsDBNull(reader["ConsumableId"]) ? (int?)reader["ConsumableId"] : null,
                MachineId = !Convert.IsDBNull(reader["MachineId"]) ? (int?)reader["MachineId"] : null,
                SparePartsId = !Convert.IsDBNull(reader["SparePartsId"]) ? (int?)reader["SparePartsId"] : null,
                AccessoryId = !Convert.IsDBNull(reader["AccessoryId"]) ? (int?)reader["AccessoryId"] : null,
                UnitRate = !Convert.IsDBNull(reader["UnitRate"]) ? (decimal?)reader["UnitRate"] : null,
                Quantity = !Convert.IsDBNull(reader["Quantity"]) ? (int?)reader["Quantity"] : null,
                UnitOfMeasurementId = !Convert.IsDBNull(reader["UnitOfMeasurementId"]) ? (int?)reader["UnitOfMeasurementId"] : null,
                Amount = !Convert.IsDBNull(reader["Amount"]) ? (decimal?)reader["Amount"] : null,
                TotalBudget = !Convert.IsDBNull(reader["TotalBudget"]) ? (decimal?)reader["TotalBudget"] : null,
                IsAmendment = (bool)reader["IsAmendment"],
                Remarks = reader["Remarks"].ToString(),
                LatestRate = !Convert.IsDBNull(reader["LatestRate"]) ? (decimal?)reader["LatestRate"] : null,
                MachineGroupId = !Convert.IsDBNull(reader["MachineGroupId"]) ? (int?)reader["MachineGroupId"] : null,
                MachineTypeId = !Convert.IsDBNull(reader["MachineTypeId"]) ? (int?)reader["MachineTypeId"] : null,
                StockGroupId = !Convert.IsDBNull(reader["StockGroupId"]) ? (int?)reader["StockGroupId"] : null
            };
        }

        /// <summary>
        /// Sends every field of the model to the insert procedure; no id is read back, so callers
        /// that need the new GoodsMachineryId must query for it afterwards.
        /// </summary>
        public async Task InsertWorkOrderGoodsAndMachinery(WorkOrderGoodsAndMachineryModel objWorkOrderGoodsAndMachinery)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspWorkOrderGoodsAndMachineriesInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", objWorkOrderGoodsAndMachinery.WorkOrderId));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderTypeId", objWorkOrderGoodsAndMachinery.WorkOrderTypeId));
                    // The object cast lets ?? mix the nullable value with DBNull.Value; a
                    // parameter whose Value is plain null is not sent at all, whereas DBNull.Value
                    // sends an explicit SQL NULL.
                    cmd.Parameters.Add(new SqlParameter("@ItemTypeId", (object)objWorkOrderGoodsAndMachinery.ItemTypeId ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@ConsumableId", (object)objWorkOrderGoodsAndMachinery.ConsumableId ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@MachineId", (object)objWorkOrderGoodsAndMachinery.MachineId ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@SparePartsId", (object)objWorkOrderGoodsAndMachinery.SparePartsId ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@AccessoryId", (object)objWorkOrderGoodsAndMachinery.AccessoryId ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@UnitRate", (object)objWorkOrderGoodsAndMachinery.UnitRate ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@Quantity", (object)objWorkOrderGoodsAndMachinery.Quantity ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@UnitOfMeasurementId", (object)objWorkOrderGoodsAndMachinery.UnitOfMeasurementId ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@Amount", (object)objWorkOrderGoodsAndMachinery.Amount ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@TotalBudget", (object)objWorkOrderGoodsAndMachinery.TotalBudget ?? DBNull.Value));
                    // WorkOrderId, WorkOrderTypeId, IsAmendment and UserId are passed as they are,
                    // without a null-to-DBNull step, so they are always sent with a value.
                    cmd.Parameters.Add(new SqlParameter("@IsAmendment", objWorkOrderGoodsAndMachinery.IsAmendment));
                    cmd.Parameters.Add(new SqlParameter("@Remarks", (object)objWorkOrderGoodsAndMachinery.Remarks ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objWorkOrderGoodsAndMachinery.UserId));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                    // The row count from ExecuteNonQueryAsync is discarded, so the caller gets no
                    // sign of how many rows the procedure touched.
                    return;
                }
            }
        }

        /// <summary>
        /// Sends the full set of fields, not just the changed ones, so any nullable property left
        /// null on the model is passed as SQL NULL for that column.
        /// </summary>
        public async Task UpdatWorkOrderGoodsAndMachinery(WorkOrderGoodsAndMachineryModel objWorkOrderGoodsAndMachinery)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspWorkOrderGoodsAndMachineriesUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // Picks out the row to change; the remaining parameters follow the same order
                    // and null handling as the insert.
                    cmd.Parameters.Add(new SqlParameter("@GoodsMachineryId", objWorkOrderGoodsAndMachinery.GoodsMachineryId));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", objWorkOrderGoodsAndMachinery.WorkOrderId));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderTypeId", objWorkOrderGoodsAndMachinery.WorkOrderTypeId));
                    cmd.Parameters.Add(new SqlParameter("@ItemTypeId", (object)objWorkOrderGoodsAndMachinery.ItemTypeId ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@ConsumableId", (object)objWorkOrderGoodsAndMachinery.ConsumableId ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@MachineId", (object)objWorkOrderGoodsAndMachinery.MachineId ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@SparePartsId", (object)objWorkOrderGoodsAndMachinery.SparePartsId ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@AccessoryId", (object)objWorkOrderGoodsAndMachinery.AccessoryId ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@UnitRate", (object)objWorkOrderGoodsAndMachinery.UnitRate ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@Quantity", (object)objWorkOrderGoodsAndMachinery.Quantity ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@UnitOfMeasurementId", (object)objWorkOrderGoodsAndMachinery.UnitOfMeasurementId ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@Amount", (object)objWorkOrderGoodsAndMachinery.Amount ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@TotalBudget", (object)objWorkOrderGoodsAndMachinery.TotalBudget ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@IsAmendment", objWorkOrderGoodsAndMachinery.IsAmendment));
                    cmd.Parameters.Add(new SqlParameter("@Remarks", (object)objWorkOrderGoodsAndMachinery.Remarks ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objWorkOrderGoodsAndMachinery.UserId));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                    return;
                }
            }
        }
        /// <summary>
        /// Removes one line by id; a missing id is not reported, because the affected row count is
        /// ignored.
        /// </summary>
        public async Task DeleteWorkOrderGoodsAndMachinery(int workOrderGoodsAndMachineryId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspWorkOrderGoodsAndMachineriesDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@GoodsMachineryId", workOrderGoodsAndMachineryId));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                    return;
                }
            }
        }

        /// <summary>
        /// Updates budget figures at work order and type level rather than a single line, so
        /// GoodsMachineryId and the item fields of the model are not sent.
        /// </summary>
        public async Task UpdatWorkOrderGoodsAndMachineryBudget(WorkOrderGoodsAndMachineryModel objWorkOrderGoodsAndMachineriesUpdate)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspWorkOrderGoodsAndMachineriesBudgetUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", objWorkOrderGoodsAndMachineriesUpdate.WorkOrderId));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderTypeId", objWorkOrderGoodsAndMachineriesUpdate.WorkOrderTypeId));
                    cmd.Parameters.Add(new SqlParameter("@AmendmentTotalBudget", objWorkOrderGoodsAndMachineriesUpdate.AmendmentTotalBudget));
                    cmd.Parameters.Add(new SqlParameter("@IsAmendment", objWorkOrderGoodsAndMachineriesUpdate.IsAmendment));
                    // Unlike the other writes, Remarks is passed directly without a DBNull
                    // fallback, so a null Remarks leaves the parameter unsent and the procedure
                    // then depends on its own default for it.
                    cmd.Parameters.Add(new SqlParameter("@Remarks", objWorkOrderGoodsAndMachineriesUpdate.Remarks));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                    return;
                }
            }
        }
    }
}
