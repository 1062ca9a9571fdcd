/*
 * Reads and writes purchase-order detail rows through SQL Server stored procedures and wraps each
 * outcome in a ResultMessage with a MessageStatus code and a body. Every public method opens its
 * own connection from the stored connection string, runs one procedure and maps the rows or return
 * value into a status, so calls share no state beyond that string and can be made in any order.
 * Two private mappers turn a reader row into a flat list DTO or an editable model. Exceptions
 * never leave the public methods; each one is caught and its message returned as the body.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using System.Data.SqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

namespace TordaVan.Api.Data.Services
{
    /// <summary>
    /// Each public method follows the same pattern: build a stored-procedure command, open the
    /// connection inside try, then translate rows or the affected count into a status.
    /// </summary>
    public class PurchaseOrderDetailRepository : IPurchaseOrderDetailRepository
    {
        /// <summary>
        /// Read once in the constructor and reused to create a new SqlConnection on every call, so
        /// no connection is held between calls.
        /// </summary>
        private readonly string _connectionString;

        //constructor
        public PurchaseOrderDetailRepository(Microsoft.Extensions.Configuration.IConfiguration configuration)
        {
            // The value comes from the "DefaultConnection" entry of the injected configuration.
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        public async Task<ResultMessage> GetAll(int purchaseId)
        {
            using SqlConnection sql = new SqlConnection(_connectionString);
            using SqlCommand cmd = new SqlCommand("udspPurchaseOrderDetailSelect", sql);
            // Without StoredProcedure the command text would be run as a SQL batch, and the named
            // parameters would not bind to the procedure.
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("@PurchaseId", purchaseId));
            // The list is created before the query and is never reassigned, so it is never null
            // when checked below.
            List<PurchaseOrderDetailDto> response = new List<PurchaseOrderDetailDto>();

            try
            {
                // Opening inside the try means a failed connection is caught below and returned as
                // a Fail result rather than thrown.
                await sql.OpenAsync();
                using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                {
                    // ReadAsync must succeed before any column can be read, and the loop stops on
                    // its first false, so zero rows simply leaves the list empty.
                    while (await reader.ReadAsync())
                    {
                        // must call .Read() to get first item

                        response.Add(MapToList(reader));
                    }
                }
                // The list always exists, so this takes the Success branch even when no rows were
                // read, and the caller receives an empty list.
                if (response != null)
                {
                    return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response };
                }
                else
                {
                    return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                }
            }
            catch (Exception ex)
            {
                // Covers both connection errors and cast errors raised while mapping a row in
                // MapToList.
                return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
            }
        }

        //method for converting data from table to Model
        private PurchaseOrderDetailDto MapToList(SqlDataReader reader)
        {
            // Reads columns by name. Non-nullable columns are cast directly, so a NULL in one of
            // them throws InvalidCastException, and the calling method's catch turns that into
            // Fail. The four item-id columns, TotalReceivedQuantity and DateOfInstallation are
            // checked with IsDBNull and become null instead. Text columns go through ToString and
            // do not throw on NULL. The reader must return every named column, or the indexer
            // throws.
            return new PurchaseOrderDetailDto()
            {
                PurchaseDetailId = (int)reader["PurchaseDetailId"],
                PurchaseId = (int)reader["PurchaseId"],

                PurchaseOrderNo = reader["PurchaseOrderNo"].ToString(),
                ItemTypeId = (int)reader["ItemTypeId"],
                ConsumableId = Convert.IsDBNull(reader["ConsumableId"]) ? (int?)null : (int?)reader["ConsumableId"],
                MachineId = Convert.IsDBNull(reader["MachineId"]) ? (int?)null : (int?)reader["MachineId"],
                AccessoryId = Convert.IsDBNull(reader["AccessoryId"]) ? (int?)null : (int?)reader["AccessoryId"],
                SparePartsId = Convert.IsDBNull(reader["SparePartsId"]) ? (int?)null : (int?)reader["SparePartsId"],
                OrderedQuantity = (int)reader["OrderedQuantity"],
                UnitRate = (decimal)reader["UnitRate"],
                UnitId = (int)reader["UnitId"],
                TotalValue = (decimal)reader["TotalValue"],
                TotalReceivedQuantity = Convert.IsDBNull(reader["TotalReceivedQuantity"]) ? (int?)null : (int?)reader["TotalReceivedQuantity"],

                ItemId = (int)reader["ItemId"],
                ItemName = reader["ItemName"].ToString(),
                UnitName = reader["UnitName"].ToString(),
                RemainingQuantity = (int)reader["RemainingQuantity"],
                ItemTypeName = reader["ItemTypeName"].ToString(),
                DateOfInstallation = Convert.IsDBNull(reader["DateOfInstallation"]) ? null : (DateTime?)reader["DateOfInstallation"]
            };
        }

        public async Task<ResultMessage> GetPurchaseOrderDetailDetails( int purchaseDetailId)
        {
            using SqlConnection sql = new SqlConnection(_connectionString);
            using SqlCommand cmd = new SqlCommand("udspPurchaseOrderDetailSelect", sql);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("@PurchaseDetailId", purchaseDetailId));
            // Stays null unless at least one row is read, and that null selects the NoRecordFound
            // branch below.
            PurchaseOrderDetailModel response = null;

            try
            {
                await sql.OpenAsync();
                using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                {
                    // Each row overwrites response, so if the procedure returns several rows, only
                    // the last one is returned.
                    while (await reader.ReadAsync())
                    {
                        // must call .Read() to get first item
                        response = MapToDetail(reader);
                    }

                }
                // If no rows came back, response is still null and this returns NoRecordFound with
                // the enum value as the body.
                if (response != null)
                {
                    return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response };
                }
                else
                {
                    return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                }
            }
            catch (Exception ex)
            {
                return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
            }
        }

        //method for converting data from table to Model
        private PurchaseOrderDetailModel MapToDetail(SqlDataReader reader)
        {
            // Maps only the stored detail columns, not the joined names, PurchaseOrderNo, ItemId,
            // RemainingQuantity or DateOfInstallation, so the procedure's result needs only these
            // columns for this path. The same IsDBNull rule as in MapToList applies to the
            // nullable ids and TotalReceivedQuantity.
            return new PurchaseOrderDetailModel()
            {
                PurchaseDetailId = (int)reader["PurchaseDetailId"],
                PurchaseId = (int)reader["PurchaseId"],
                ItemTypeId = (int)reader["ItemTypeId"],
                ConsumableId = Convert.IsDBNull(reader["ConsumableId"]) ? (int?)null : (int?)reader["ConsumableId"],
                MachineId = Convert.IsDBNull(reader["MachineId"]) ? (int?)null : (int?)reader["MachineId"],
                AccessoryId = Convert.IsDBNull(reader["AccessoryId"]) ? (int?)null : (int?)reader["AccessoryId"],
                SparePartsId = Convert.IsDBNull(reader["SparePartsId"]) ? (int?)null : (int?)reader["SparePartsId"],
                OrderedQuantity = (int)reader["OrderedQuantity"],
                UnitRate = (decimal)reader["UnitRate"],
                UnitId = (int)reader["UnitId"],
                TotalValue = (decimal)reader["TotalValue"],
                TotalReceivedQuantity = Convert.IsDBNull(reader["TotalReceivedQuantity"]) ? (int?)null : (int?)reader["TotalReceivedQuantity"],
            };
        }

        /// <summary>
        /// Inserts a detail line together with its CGST, SGST and IGST amounts.
        /// TotalReceivedQuantity is not sent here, unlike the update.
        /// </summary>
        public async Task<ResultMessage> InsertPurchaseOrderDetail(PurchaseOrderDetailCGSTSGSTIGSTDto objPurchaseOrderDetail)
        {
            using SqlConnection sql = new SqlConnection(_connectionString);
            using SqlCommand cmd = new SqlCommand("udspPurchaseOrderDetailInsert", sql);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("@PurchaseId", objPurchaseOrderDetail.PurchaseId));
            cmd.Parameters.Add(new SqlParameter("@ItemTypeId", objPurchaseOrderDetail.ItemTypeId));
            cmd.Parameters.Add(new SqlParameter("@ConsumableId", objPurchaseOrderDetail.ConsumableId));
            cmd.Parameters.Add(new SqlParameter("@MachineId", objPurchaseOrderDetail.MachineId));
            cmd.Parameters.Add(new SqlParameter("@AccessoryId", objPurchaseOrderDetail.AccessoryId));
            cmd.Parameters.Add(new SqlParameter("@SparePartsId", objPurchaseOrderDetail.SparePartsId));
            cmd.Parameters.Add(new SqlParameter("@OrderedQuantity", objPurchaseOrderDetail.OrderedQuantity));
            cmd.Parameters.Add(new SqlParameter("@UnitRate", objPurchaseOrderDetail.UnitRate));
            cmd.Parameters.Add(new SqlParameter("@UnitId", objPurchaseOrderDetail.UnitId));
            cmd.Parameters.Add(new SqlParameter("@TotalValue", objPurchaseOrderDetail.TotalValue));
            cmd.Parameters.Add(new SqlParameter("@CgstAmount", objPurchaseOrderDetail.CgstAmount));
            cmd.Parameters.Add(new SqlParameter("@SgstAmount", objPurchaseOrderDetail.SgstAmount));
            cmd.Parameters.Add(new SqlParameter("@IgstAmount", objPurchaseOrderDetail.IgstAmount));
            cmd.Parameters.Add(new SqlParameter("@UserId", objPurchaseOrderDetail.UserId));

            try
            {
                await sql.OpenAsync();
                // ExecuteNonQueryAsync returns -1 when the procedure reports no row counts, for
                // example under SET NOCOUNT ON.
                int result = await cmd.ExecuteNonQueryAsync();
                // Only a negative count is treated as Success. A procedure that reports affected
                // rows, such as 1, gets NoRecordFound instead.
                if (result < 0)
                {
                    return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = result };
                }
                else
                {
                    return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                }
            }
            catch (Exception ex)
            {
                // Every exception, including connection or conversion failures, is reported as
                // DuplicateRecord with the exception message as the body.
                return new ResultMessage { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
            }
        }

        /// <summary>
        /// Updates the line identified by PurchaseDetailId using the model returned by MapToDetail.
        /// It also sends TotalReceivedQuantity and UserId, but no tax amounts.
        /// </summary>
        public async Task<ResultMessage> UpdatePurchaseOrderDetail(PurchaseOrderDetailModel objPurchaseOrderDetail)
        {
            using SqlConnection sql = new SqlConnection(_connectionString);
            using SqlCommand cmd = new SqlCommand("udspPurchaseOrderDetailUpdate", sql);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("@PurchaseDetailId", objPurchaseOrderDetail.PurchaseDetailId));
            cmd.Parameters.Add(new SqlParameter("@PurchaseId", objPurchaseOrderDetail.PurchaseId));
            cmd.Parameters.Add(new SqlParameter("@ItemTypeId", objPurchaseOrderDetail.ItemTypeId ));
            cmd.Parameters.Add(new SqlParameter("@ConsumableId", objPurchaseOrderDetail.ConsumableId));
            cmd.Parameters.Add(new SqlParameter("@MachineId", objPurchaseOrderDetail.MachineId));
            cmd.Parameters.Add(new SqlParameter("@AccessoryId", objPurchaseOrderDetail.AccessoryId));
            cmd.Parameters.Add(new SqlParameter("@SparePartsId", objPurchaseOrderDetail.SparePartsId));
            cmd.Parameters.Add(new SqlParameter("@OrderedQuantity", objPurchaseOrderDetail.OrderedQuantity));
            cmd.Parameters.Add(new SqlParameter("@UnitRate", objPurchaseOrderDetail.UnitRate));
            cmd.Parameters.Add(new SqlParameter("@UnitId", objPurchaseOrderDetail.UnitId));
            cmd.Parameters.Add(new SqlParameter("@TotalValue", objPurchaseOrderDetail.TotalValue));
            // TotalReceivedQuantity is nullable on the model, matching the IsDBNull handling in
            // MapToDetail.
            cmd.Parameters.Add(new SqlParameter("@TotalReceivedQuantity", objPurchaseOrderDetail.TotalReceivedQuantity));
            cmd.Parameters.Add(new SqlParameter("@UserId", objPurchaseOrderDetail.UserId));

            try
            {
                await sql.OpenAsync();
                int result = await cmd.ExecuteNonQueryAsync();
                // Same rule as the insert: -1 counts as Success and a positive affected-row count
                // maps to NoRecordFound.
                if (result < 0)
                {
                    return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = result };
                }
                else
                {
                    return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                }
            }
            catch (Exception ex)
            {
                // As in the insert, any failure is labelled DuplicateRecord, whereas the delete
                // and the reads use Fail.
                return new ResultMessage { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
            }
        }

        /// <summary>
        /// Deletes one detail line by id through its own delete procedure. The result is
        /// interpreted the same way as insert and update.
        /// </summary>
        public async Task<ResultMessage> DeletePurchaseOrderDetail(int purchaseDetailId)
        {
            using SqlConnection sql = new SqlConnection(_connectionString);
            using SqlCommand cmd = new SqlCommand("udsPurchaseOrderDetailDelete", sql);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("@PurchaseDetailId", purchaseDetailId));

            try
            {
                await sql.OpenAsync();
                int result = await cmd.ExecuteNonQueryAsync();
                // A negative count, as returned when row counts are not reported, means Success.
                // Any count of zero or more maps to NoRecordFound.
                if (result < 0)
                {
                    return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = result };
                }
                else
                {
                    return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                }
            }
            catch (Exception ex)
            {
                // Unlike the insert and update, an exception here is reported as Fail.
                return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
            }
        }

        /// <summary>
        /// Lists a purchase's detail lines through a separate invoice procedure, but maps each row
        /// with MapToList, so that procedure must return every column MapToList reads.
        /// </summary>
        public async Task<ResultMessage> GetPurchaseOrderDetailSelectForInvoice(int purchaseId)
        {
            using SqlConnection sql = new SqlConnection(_connectionString);
            using SqlCommand cmd = new SqlCommand("udspPurchaseOrderDetailSelectForInvoice", sql);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("@PurchaseId", purchaseId));
            // Created up front, so an empty result comes back as Success with an empty list, the
            // same as in GetAll.
            List<PurchaseOrderDetailDto> response = new List<PurchaseOrderDetailDto>();

            try
            {
                await sql.OpenAsync();
                using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                {
                    while (await reader.ReadAsync())
                    {
                        // must call .Read() to get first item

                        response.Add(MapToList(reader));
                    }
                }
                // This check always passes because the list is never null, so the NoRecordFound
                // branch below is not reached from an empty result.
                if (response != null)
                {
                    return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response };
                }
                else
                {
                    return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                }
            }
            catch (Exception ex)
            {
                return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
            }
        }

    }
}
