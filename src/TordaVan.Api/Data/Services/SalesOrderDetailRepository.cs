/*
 * Reads and writes sales order detail lines through SQL Server stored procedures and returns each
 * outcome as a ResultMessage with a MessageStatus code. Each public method opens its own
 * connection from the configured connection string, binds named parameters, runs one procedure and
 * disposes the connection, command and reader on return. Read methods turn result rows into DTOs
 * or models through MapToList or MapToDetail, so the column names those mappers read must match
 * what the procedures return. Exceptions raised while opening, executing or mapping are caught and
 * reported with the exception text as the message body.
 */
using System.Data;
using System.Data.SqlClient;
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using Microsoft.Extensions.Configuration;

namespace TordaVan.Api.Data.Services
{
    /// <summary>
    /// Holds no state besides the connection string; every call creates and disposes its own
    /// connection and command.
    /// </summary>
    public class SalesOrderDetailRepository : ISalesOrderDetailRepository
    {
        /// <summary>
        /// Null when configuration has no DefaultConnection entry; it is not checked here.
        /// </summary>
        private readonly string? _connectionString;

        public SalesOrderDetailRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// Returns every detail row of one sales order as a List&lt;SalesOrderDetailDto&gt; in
        /// MessageBody, in the order the procedure returns them. An order with no rows yields
        /// Success with an empty list. Any exception from opening, executing or mapping becomes
        /// Fail with the exception message.
        /// </summary>
        public async Task<ResultMessage> GetAll(int salesOrderId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspSalesOrderDetailSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // GetSalesOrderDetailDetails calls the same procedure but passes
                    // @SalesDetailId instead of this parameter.
                    cmd.Parameters.Add(new SqlParameter("@SalesOrderId", salesOrderId));
                    var response = new List<SalesOrderDetailDto>();
                    try
                    {
                        // The connection is opened inside the try, so connection failures come
                        // back as Fail rather than as an exception.
                        await sql.OpenAsync();
                        using (var reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                // Each row is mapped while the reader is positioned on it; the
                                // reader is closed when its using block ends, before the result is
                                // built.
                                response.Add(this.MapToList(reader));
                            }
                        }

                        if (response is not null)
                        {
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response };
                        }
                        else
                        {
                            return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception e)
                    {
                        return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = e.Message };
                    }
                }
            }
        }


        /// <summary>
        /// Copies the current row into a SalesOrderDetailDto by column name. Non-nullable columns
        /// are cast directly, so a NULL or differently typed value there throws
        /// InvalidCastException, which the calling method's catch turns into Fail. The four
        /// item-reference ids, TotalIssuedQuantity and DateOfInstallation accept NULL and map it to
        /// null.
        /// </summary>
        private SalesOrderDetailDto MapToList(SqlDataReader reader)
        {
            SalesOrderDetailDto data = new SalesOrderDetailDto();
            {
                data.SalesDetailId = (int)reader["SalesDetailId"];
                data.SalesOrderId = (int)reader["SalesOrderId"];
                data.ItemTypeId = (int)reader["ItemTypeId"];
                // The reader returns DBNull.Value for SQL NULL, and casting that to int? would
                // throw, so the IsDBNull check comes first.
                data.ConsumableId = Convert.IsDBNull(reader["ConsumableId"]) ? (int?)null : (int)reader["ConsumableId"];
                data.MachineId = Convert.IsDBNull(reader["MachineId"]) ? (int?)null : (int)reader["MachineId"];
                data.AccessoryId = Convert.IsDBNull(reader["AccessoryId"]) ? (int?)null : (int)reader["AccessoryId"];
                data.SparePartsId = Convert.IsDBNull(reader["SparePartsId"]) ? (int?)null : (int)reader["SparePartsId"];
                data.OrderedQuantity = (int)reader["OrderedQuantity"];
                data.UnitRate = (decimal)reader["UnitRate"];
                data.UnitId = (int)reader["UnitId"];
                data.TotalValue = (decimal)reader["TotalValue"];
                data.TotalIssuedQuantity = Convert.IsDBNull(reader["TotalIssuedQuantity"]) ? (int?)null : (int)reader["TotalIssuedQuantity"];
                data.ItemId = (int)reader["ItemId"];
                // ToString turns each text column into a string; the null-forgiving operator only
                // silences the compiler's nullability warning.
                data.ItemName = reader["ItemName"].ToString()!;
                data.UnitName = reader["UnitName"].ToString()!;
                data.ItemTypeName = reader["ItemTypeName"].ToString()!;
                data.RemainingQuantity = (int)reader["RemainingQuantity"];
                data.DateOfInstallation = Convert.IsDBNull(reader["DateOfInstallation"]) ? (DateTime?)null : (DateTime)reader["DateOfInstallation"];
            }
            return data;
        }


        /// <summary>
        /// Looks up a single detail row by its id and returns it as a SalesOrderDetailModel. If no
        /// row comes back, response is still the freshly constructed model, and Success is returned
        /// with whatever values a new SalesOrderDetailModel holds.
        /// </summary>
        public async Task<ResultMessage> GetSalesOrderDetailDetails(int salesDetailId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspSalesOrderDetailSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@SalesDetailId", salesDetailId));
                    var response = new SalesOrderDetailModel();
                    try
                    {
                        await sql.OpenAsync();
                        using (var reader = await cmd.ExecuteReaderAsync())
                        {
                            // Each row replaces response, so if the procedure returns three rows
                            // only the third is returned.
                            while (await reader.ReadAsync())
                            {
                                response = this.MapToDetail(reader);
                            }
                        }

                        if (response is not null)
                        {
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response };
                        }
                        else
                        {
                            return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception e)
                    {
                        return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = e.Message };
                    }
                }
            }
        }
        /// <summary>
        /// Maps only the ids, quantities, rates and totals; ItemId, RemainingQuantity,
        /// DateOfInstallation and the item, unit and type names that MapToList reads are not read
        /// here. NULL handling matches MapToList.
        /// </summary>
        private SalesOrderDetailModel MapToDetail(SqlDataReader reader)
        {
            SalesOrderDetailModel data = new SalesOrderDetailModel()
            {
                SalesDetailId = (int)reader["SalesDetailId"],
                SalesOrderId = (int)reader["SalesOrderId"],
                ItemTypeId = (int)reader["ItemTypeId"],
                ConsumableId = Convert.IsDBNull(reader["ConsumableId"]) ? (int?)null : (int)reader["ConsumableId"],
                MachineId = Convert.IsDBNull(reader["MachineId"]) ? (int?)null : (int)reader["MachineId"],
                AccessoryId = Convert.IsDBNull(reader["AccessoryId"]) ? (int?)null : (int)reader["AccessoryId"],
                SparePartsId = Convert.IsDBNull(reader["SparePartsId"]) ? (int?)null : (int)reader["SparePartsId"],
                OrderedQuantity = (int)reader["OrderedQuantity"],
                UnitRate = (decimal)reader["UnitRate"],
                UnitId = (int)reader["UnitId"],
                TotalValue = (decimal)reader["TotalValue"],
                TotalIssuedQuantity = Convert.IsDBNull(reader["TotalIssuedQuantity"]) ? (int?)null : (int)reader["TotalIssuedQuantity"],
            };
            return data;
        }

        /// <summary>
        /// Inserts one detail line, including the three tax amounts that UpdateSalesOrderDetail
        /// does not send. Every exception, whatever its cause, is reported as DuplicateRecord with
        /// its message, unlike the read and delete methods, which use Fail.
        /// </summary>
        public async Task<ResultMessage> InsertSalesOrderDetail(SalesOrderDetailCGSTSGSTIGSTDto objSalesOrderDetail)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspSalesOrderDetailInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@SalesOrderId", objSalesOrderDetail.SalesOrderId));
                    cmd.Parameters.Add(new SqlParameter("@ItemTypeId", objSalesOrderDetail.ItemTypeId));
                    cmd.Parameters.Add(new SqlParameter("@ConsumableId", objSalesOrderDetail.ConsumableId));
                    cmd.Parameters.Add(new SqlParameter("@MachineId", objSalesOrderDetail.MachineId));
                    cmd.Parameters.Add(new SqlParameter("@AccessoryId", objSalesOrderDetail.AccessoryId));
                    cmd.Parameters.Add(new SqlParameter("@SparePartsId", objSalesOrderDetail.SparePartsId));
                    cmd.Parameters.Add(new SqlParameter("@OrderedQuantity", objSalesOrderDetail.OrderedQuantity));
                    cmd.Parameters.Add(new SqlParameter("@UnitRate", objSalesOrderDetail.UnitRate));
                    cmd.Parameters.Add(new SqlParameter("@UnitId", objSalesOrderDetail.UnitId));
                    cmd.Parameters.Add(new SqlParameter("@TotalValue", objSalesOrderDetail.TotalValue));
                    cmd.Parameters.Add(new SqlParameter("@CgstAmount", objSalesOrderDetail.CgstAmount));
                    cmd.Parameters.Add(new SqlParameter("@SgstAmount", objSalesOrderDetail.SgstAmount));
                    cmd.Parameters.Add(new SqlParameter("@IgstAmount", objSalesOrderDetail.IgstAmount));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objSalesOrderDetail.UserId));
                    try
                    {
                        await sql.OpenAsync();
                        var response = await cmd.ExecuteNonQueryAsync();
                        // ExecuteNonQueryAsync returns -1 when the procedure reports no
                        // affected-row count (for example under SET NOCOUNT ON). So -1 gives
                        // Success with MessageBody -1, while a count such as 0 or 1 gives
                        // NoRecordFound.
                        if (response < 0)
                        {
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response };
                        }
                        else
                        {
                            return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception e)
                    {
                        return new ResultMessage { StatusCode = MessageStatus.DuplicateRecord, MessageBody = e.Message };
                    }
                }
            }
        }

        /// <summary>
        /// Updates the detail line identified by SalesDetailId; unlike the insert it sends no tax
        /// amounts. Result mapping matches InsertSalesOrderDetail: a negative count is Success, any
        /// other count NoRecordFound, and any exception DuplicateRecord.
        /// </summary>
        public async Task<ResultMessage> UpdateSalesOrderDetail(SalesOrderDetailModel objSalesOrderDetail)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspSalesOrderDetailUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@SalesDetailId", objSalesOrderDetail.SalesDetailId));
                    cmd.Parameters.Add(new SqlParameter("@SalesOrderId", objSalesOrderDetail.SalesOrderId));
                    cmd.Parameters.Add(new SqlParameter("@ItemTypeId", objSalesOrderDetail.ItemTypeId));
                    cmd.Parameters.Add(new SqlParameter("@ConsumableId", objSalesOrderDetail.ConsumableId));
                    cmd.Parameters.Add(new SqlParameter("@MachineId", objSalesOrderDetail.MachineId));
                    cmd.Parameters.Add(new SqlParameter("@AccessoryId", objSalesOrderDetail.AccessoryId));
                    cmd.Parameters.Add(new SqlParameter("@SparePartsId", objSalesOrderDetail.SparePartsId));
                    cmd.Parameters.Add(new SqlParameter("@OrderedQuantity", objSalesOrderDetail.OrderedQuantity));
                    cmd.Parameters.Add(new SqlParameter("@UnitRate", objSalesOrderDetail.UnitRate));
                    cmd.Parameters.Add(new SqlParameter("@UnitId", objSalesOrderDetail.UnitId));
                    cmd.Parameters.Add(new SqlParameter("@TotalValue", objSalesOrderDetail.TotalValue));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objSalesOrderDetail.UserId));
                    try
                    {
                        await sql.OpenAsync();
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
                    catch (Exception e)
                    {
                        return new ResultMessage { StatusCode = MessageStatus.DuplicateRecord, MessageBody = e.Message };
                    }
                }
            }
        }


        /// <summary>
        /// Deletes one detail line by id. It uses the same count rule as the insert and update, but
        /// exceptions map to Fail rather than DuplicateRecord.
        /// </summary>
        public async Task<ResultMessage> DeleteSalesOrderDetail(int salesDetailId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udsSalesOrderDetailDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@SalesDetailId", salesDetailId));
                    try
                    {
                        await sql.OpenAsync();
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
                    catch (Exception e)
                    {
                        return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = e.Message };
                    }
                }
            }
        }

        /// <summary>
        /// Loads an order's detail rows for invoicing from a separate procedure but reuses
        /// MapToList. That procedure must therefore return every column MapToList reads, including
        /// ItemName, RemainingQuantity and DateOfInstallation. A missing column makes the reader's
        /// indexer throw IndexOutOfRangeException, and the call returns Fail.
        /// </summary>
        public async Task<ResultMessage> GetSalesOrderDetailSelectForInvoice(int salesOrderId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspSalesOrderDetailSelectForInvoice", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@SalesOrderId", salesOrderId));
                    var response = new List<SalesOrderDetailDto>();
                    try
                    {
                        await sql.OpenAsync();
                        using (var reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                response.Add(this.MapToList(reader));
                            }
                        }

                        if (response is not null)
                        {
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response };
                        }
                        else
                        {
                            return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception e)
                    {
                        return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = e.Message };
                    }
                }
            }
        }
    }
}
