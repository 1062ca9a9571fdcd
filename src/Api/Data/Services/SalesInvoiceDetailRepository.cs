/*
 * Reads and writes sales invoice detail rows in SQL Server through stored procedures, and wraps
 * every outcome in a ResultMessage instead of throwing. Each public method opens its own
 * connection from the connection string captured at construction, adds named parameters, runs one
 * procedure and turns the outcome into a status code. The two readers call the same select
 * procedure but pass different ids and map rows differently: MapToList builds display DTOs with
 * item, type and unit names, while MapToDetail builds the editable model with the four nullable
 * item-kind ids. Insert and update send the same field set, and update also sends the detail's own
 * id.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace TordaVan.Api.Data.Services
{
    public class SalesInvoiceDetailRepository : ISalesInvoiceDetailRepository
    {
        /// <summary>
        /// Read once in the constructor and shared by every call. No connection object is kept
        /// between calls, so the class holds no other state.
        /// </summary>
        private readonly string _connectionString;
        public SalesInvoiceDetailRepository(Microsoft.Extensions.Configuration.IConfiguration configuration)
        {
            // Looks up the DefaultConnection entry under the configuration's ConnectionStrings
            // section.
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }
        /// <summary>
        /// GetAllSalesInvoiceDetails
        /// </summary>
        /// <returns></returns>
        public async Task<ResultMessage> GetAll(int salesInvoiceId)
        {
            // The using blocks dispose the command and close the connection on every exit path,
            // including the returns inside try and catch.
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspSalesInvoiceDetailSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // Only the parent invoice id is passed here, while
                    // GetSalesInvoiceDetailDetails passes a detail id to the same procedure. The
                    // procedure decides which rows come back from whichever parameter it receives.
                    cmd.Parameters.Add(new SqlParameter("@SalesInvoiceId", salesInvoiceId));
                    var response = new List<SalesInvoiceDetailDto>();
                    try
                    {
                        await sql.OpenAsync();
                        // Declared inside the try block, so the reader is disposed when that block
                        // ends, before the command and the connection.
                        using var reader = await cmd.ExecuteReaderAsync();
                        while (await reader.ReadAsync())
                        {
                            // Each row becomes one DTO, in the order the procedure returns them. A
                            // mapping error on any row abandons the whole list, and the catch
                            // reports Fail.
                            response.Add(MapToList(reader));
                        }
                        if (response != null)
                        {
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response };
                        }
                        else
                        {
                            return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // Any exception from opening, executing or mapping, such as a cast failure
                        // on a NULL column, is returned as Fail with the exception's message as
                        // the body rather than rethrown.
                        return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }
        }

        /// <summary>
        /// Maps the current reader row to the list DTO. The int and decimal columns are unboxed
        /// directly, so each must be non-NULL and hold exactly that type or the cast throws. The
        /// three name columns go through ToString, which does not throw on NULL.
        /// </summary>
        private SalesInvoiceDetailDto MapToList(SqlDataReader reader)
        {
            return new SalesInvoiceDetailDto
            {
                SalesInvoiceDetailId = (int)reader["SalesInvoiceDetailId"],
                SalesInvoiceId = (int)reader["SalesInvoiceId"],
                ItemTypeId = (int)reader["ItemTypeId"],
                OrderedQuantity = (int)reader["OrderedQuantity"],
                UnitRate = (decimal)reader["UnitRate"],
                UnitId = (int)reader["UnitId"],
                TotalValue = (decimal)reader["TotalValue"],
                IndividualIssuedQuantity = (int)reader["IndividualIssuedQuantity"],
                IndividualItemAmount = (decimal)reader["IndividualItemAmount"],
                ItemId = (int)reader["ItemId"],
                ItemTypeName = reader["ItemTypeName"].ToString(),
                ItemName = reader["ItemName"].ToString(),
                UnitName = reader["UnitName"].ToString()
            };
        }
        /// <summary>
        /// GetSalesInvoiceDetailDetails
        /// </summary>
        /// <param name="salesInvoiceDetailId"></param>
        /// <returns></returns>
        public async Task<ResultMessage> GetSalesInvoiceDetailDetails(int salesInvoiceDetailId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                // Reuses the list procedure, with the detail id parameter in place of the invoice
                // id.
                using (SqlCommand cmd = new SqlCommand("udspSalesInvoiceDetailSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@SalesInvoiceDetailId", salesInvoiceDetailId));
                    // Stays null when no row comes back, which selects the NoRecordFound branch.
                    SalesInvoiceDetailModel response = null;
                    try
                    {
                        await sql.OpenAsync();
                        using var reader = await cmd.ExecuteReaderAsync();
                        // Every row overwrites response, so if several rows came back the last one
                        // is returned. For a single matching row it is just that row.
                        while (await reader.ReadAsync())
                        {
                            response = MapToDetail(reader);
                        }
                        if (response != null)
                        {
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response };
                        }
                        else
                        {
                            // Both the status and the body carry the NoRecordFound value.
                            return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (System.Exception ex)
                    {
                        return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }
        }

        /// <summary>
        /// Maps a row to the editable model. Unlike MapToList, it reads the four item-kind ids and
        /// skips the name columns. Each id is checked with Convert.IsDBNull, so a NULL column
        /// becomes a null int? instead of a failed cast.
        /// </summary>
        private SalesInvoiceDetailModel MapToDetail(SqlDataReader reader)
        {
            return new SalesInvoiceDetailModel
            {
                SalesInvoiceDetailId = (int)reader["SalesInvoiceDetailId"],
                SalesInvoiceId = (int)reader["SalesInvoiceId"],
                ItemTypeId = (int)reader["ItemTypeId"],
                ConsumableId = Convert.IsDBNull(reader["ConsumableId"]) ? null : (int?)reader["ConsumableId"],
                MachineId = Convert.IsDBNull(reader["MachineId"]) ? null : (int?)reader["MachineId"],
                AccessoryId = Convert.IsDBNull(reader["AccessoryId"]) ? null : (int?)reader["AccessoryId"],
                SparePartsId = Convert.IsDBNull(reader["SparePartsId"]) ? null : (int?)reader["SparePartsId"],
                OrderedQuantity = (int)reader["OrderedQuantity"],
                UnitRate = (decimal)reader["UnitRate"],
                UnitId = (int)reader["UnitId"],
                TotalValue = (decimal)reader["TotalValue"],
                IndividualIssuedQuantity = (int)reader["IndividualIssuedQuantity"],
                IndividualItemAmount = (decimal)reader["IndividualItemAmount"]
            };
        }
        /// <summary>
        /// InsertSalesInvoiceDetail
        /// </summary>
        /// <param name="objSalesInvoiceDetail"></param>
        /// <returns></returns>
        public async Task<ResultMessage> InsertSalesInvoiceDetail(SalesInvoiceDetailModel objSalesInvoiceDetail)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspSalesInvoiceDetailInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // No detail id is sent here; update adds it as the key of the row to change.
                    cmd.Parameters.Add(new SqlParameter("@SalesInvoiceId", objSalesInvoiceDetail.SalesInvoiceId));
                    cmd.Parameters.Add(new SqlParameter("@ItemTypeId", objSalesInvoiceDetail.ItemTypeId));
                    cmd.Parameters.Add(new SqlParameter("@ConsumableId", objSalesInvoiceDetail.ConsumableId));
                    cmd.Parameters.Add(new SqlParameter("@MachineId", objSalesInvoiceDetail.MachineId));
                    cmd.Parameters.Add(new SqlParameter("@AccessoryId", objSalesInvoiceDetail.AccessoryId));
                    cmd.Parameters.Add(new SqlParameter("@SparePartsId", objSalesInvoiceDetail.SparePartsId));
                    cmd.Parameters.Add(new SqlParameter("@OrderedQuantity", objSalesInvoiceDetail.OrderedQuantity));
                    cmd.Parameters.Add(new SqlParameter("@UnitRate", objSalesInvoiceDetail.UnitRate));
                    cmd.Parameters.Add(new SqlParameter("@UnitId", objSalesInvoiceDetail.UnitId));
                    // TotalValue and IndividualItemAmount are sent as the caller supplied them;
                    // nothing here recomputes them from quantity and rate.
                    cmd.Parameters.Add(new SqlParameter("@TotalValue", objSalesInvoiceDetail.TotalValue));
                    cmd.Parameters.Add(new SqlParameter("@IndividualIssuedQuantity", objSalesInvoiceDetail.IndividualIssuedQuantity));
                    cmd.Parameters.Add(new SqlParameter("@IndividualItemAmount", objSalesInvoiceDetail.IndividualItemAmount));
                    try
                    {
                        await sql.OpenAsync();
                        // ExecuteNonQueryAsync returns the affected row count, or -1 when no count
                        // is reported. Only a negative value gives Success, with that number as
                        // the body; 0 or any positive count gives NoRecordFound.
                        var response = await cmd.ExecuteNonQueryAsync();
                        if (response < 0)
                        {
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response };
                        }
                        else
                        {
                            return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // Any exception here, whatever its cause, is reported as DuplicateRecord
                        // with the exception message as the body.
                        return new ResultMessage { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
                    }
                }
            }
        }
        /// <summary>
        /// UpdateSalesInvoiceDetail
        /// </summary>
        /// <param name="objSalesInvoiceDetail"></param>
        /// <returns></returns>
        public async Task<ResultMessage> UpdateSalesInvoiceDetail(SalesInvoiceDetailModel objSalesInvoiceDetail)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspSalesInvoiceDetailUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // The detail id identifies the row to change, and the remaining parameters
                    // mirror InsertSalesInvoiceDetail one for one.
                    cmd.Parameters.Add(new SqlParameter("@SalesInvoiceDetailId", objSalesInvoiceDetail.SalesInvoiceDetailId));
                    cmd.Parameters.Add(new SqlParameter("@SalesInvoiceId", objSalesInvoiceDetail.SalesInvoiceId));
                    cmd.Parameters.Add(new SqlParameter("@ItemTypeId", objSalesInvoiceDetail.ItemTypeId));
                    cmd.Parameters.Add(new SqlParameter("@ConsumableId", objSalesInvoiceDetail.ConsumableId));
                    cmd.Parameters.Add(new SqlParameter("@MachineId", objSalesInvoiceDetail.MachineId));
                    cmd.Parameters.Add(new SqlParameter("@AccessoryId", objSalesInvoiceDetail.AccessoryId));
                    cmd.Parameters.Add(new SqlParameter("@SparePartsId", objSalesInvoiceDetail.SparePartsId));
                    cmd.Parameters.Add(new SqlParameter("@OrderedQuantity", objSalesInvoiceDetail.OrderedQuantity));
                    cmd.Parameters.Add(new SqlParameter("@UnitRate", objSalesInvoiceDetail.UnitRate));
                    cmd.Parameters.Add(new SqlParameter("@UnitId", objSalesInvoiceDetail.UnitId));
                    cmd.Parameters.Add(new SqlParameter("@TotalValue", objSalesInvoiceDetail.TotalValue));
                    cmd.Parameters.Add(new SqlParameter("@IndividualIssuedQuantity", objSalesInvoiceDetail.IndividualIssuedQuantity));
                    cmd.Parameters.Add(new SqlParameter("@IndividualItemAmount", objSalesInvoiceDetail.IndividualItemAmount));
                    try
                    {
                        await sql.OpenAsync();
                        var response = await cmd.ExecuteNonQueryAsync();
                        // Same result rule as insert: a negative count such as -1 gives Success,
                        // while 0 or 1 gives NoRecordFound.
                        if (response < 0)
                        {
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response };
                        }
                        else
                        {
                            return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // As in insert, every exception maps to DuplicateRecord with the exception
                        // message as the body.
                        return new ResultMessage { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
                    }
                }
            }
        }
    }
}
