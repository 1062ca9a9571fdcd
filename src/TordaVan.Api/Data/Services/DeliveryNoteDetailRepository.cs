/*
 * Reads and writes delivery note line items through SQL Server stored procedures, and reports
 * results and database errors as a ResultMessage with a MessageStatus code and a body instead of
 * throwing. GetAll and GetDeliveryNoteDetailDetails call the same select procedure with different
 * parameters. Each row becomes a DeliveryNoteDetailDto (list view with names) or a
 * DeliveryNoteDetailModel (editable fields). Insert, update and delete run non-query procedures
 * and read success from the returned row count. The only shared state is the connection string
 * read once in the constructor; each call opens and disposes its own connection and command.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace TordaVan.Api.Data.Services
{
    /// <summary>
    /// Holds nothing but the connection string, so calls on one instance do not share connections,
    /// readers or commands.
    /// </summary>
    public class DeliveryNoteDetailRepository: IDeliveryNoteDetailRepository
    {
        private readonly string _connectionString;

        public DeliveryNoteDetailRepository(IConfiguration configuration)
        {
            // Reads the "ConnectionStrings:DefaultConnection" configuration entry once. If it is
            // absent, nothing fails here; the error appears when a method opens the connection
            // inside its try block and comes back through that method's catch.
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// Returns every line of one delivery note as a list of DeliveryNoteDetailDto, including
        /// the unit, item and item type names that the select procedure joins in.
        /// </summary>
        public async Task<ResultMessage> GetAll(int deliveryNoteId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspDeliveryNoteDetailSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // GetDeliveryNoteDetailDetails calls the same procedure with
                    // @DeliveryNoteDetailId instead, so each call passes just one of the two
                    // parameters.
                    cmd.Parameters.Add(new SqlParameter("@DeliveryNoteId", deliveryNoteId));

                    List<DeliveryNoteDetailDto> response = new List<DeliveryNoteDetailDto>();
                    try
                    {
                        // The open happens inside the try so that connection failures turn into a
                        // Fail result rather than an exception for the caller.
                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                // Rows are added in the order the procedure returns them, and the
                                // DTOs keep that order.
                                response.Add(MapToList(reader));
                            }
                        }
                        if (response != null)
                        {
                            // The body is the List itself, so a note with no lines reaches the
                            // caller as an empty list.
                            return new ResultMessage() { StatusCode = MessageStatus.Success, MessageBody = response };
                        }
                        else //Return no result found
                        {
                            return new ResultMessage() { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception ex)
                    {
                        // Only the exception message is passed on. Cast errors from MapToList,
                        // such as a NULL in a non-nullable column, also end up here as Fail.
                        return new ResultMessage() { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }
        }
        /// <summary>
        /// Casts each column directly, so a NULL or a column of a different SQL type (for example
        /// bigint read as int) throws InvalidCastException. The text columns use ToString, which
        /// does not throw on NULL, and IndividualIssuedQuantity is the only numeric column checked
        /// for DBNull.
        /// </summary>
        private DeliveryNoteDetailDto MapToList(SqlDataReader reader)
        {
            return new DeliveryNoteDetailDto()
            {
                DeliveryNoteDetailId = (int)reader["DeliveryNoteDetailId"],
                DeliveryNoteId = (int)reader["DeliveryNoteId"],
                ItemTypeId = (int)reader["ItemTypeId"],
                RequiredQuantity = (int)reader["RequiredQuantity"],
                UnitRate = (decimal)reader["UnitRate"],
                UnitOfMeasurementId = (int)reader["UnitOfMeasurementId"],
                Amount = (decimal)reader["Amount"],
                UnitName = reader["UnitName"].ToString(),
                ItemId = (int)reader["ItemId"],
                ItemName = reader["ItemName"].ToString(),
                ItemTypeName = reader["ItemTypeName"].ToString(),
                IndividualIssuedQuantity = !Convert.IsDBNull(reader["IndividualIssuedQuantity"]) ? (int?)reader["IndividualIssuedQuantity"] : null,
            };
        }


        /// <summary>
        /// Loads one line item as a DeliveryNoteDetailModel for editing. Zero rows leave response
        /// null and give NoRecordFound.
        /// </summary>
        public async Task<ResultMessage> GetDeliveryNoteDetailDetails(int deliveryNoteDetailId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspDeliveryNoteDetailSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@DeliveryNoteDetailId", deliveryNoteDetailId));

                    DeliveryNoteDetailModel response = null;
                    try
                    {
                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                // Each row overwrites the previous one, so if the procedure
                                // returned two rows the caller would get the second.
                                response = MapToDetail(reader);
                            }
                        }

                        if (response != null)
                        {
                            return new ResultMessage() { StatusCode = MessageStatus.Success, MessageBody = response };
                        }
                        else
                        {
                            return new ResultMessage() { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception ex)
                    {
                        return new ResultMessage() { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }
        }
        /// <summary>
        /// ConsumableId, MachineId, AccessoryId and SparePartsId are read as nullable and stay null
        /// for DBNull. Every other column is cast directly. IndividualIssuedQuantity is not read
        /// here, so the returned model keeps its default for that member.
        /// </summary>
        private DeliveryNoteDetailModel MapToDetail(SqlDataReader reader)
        {
            return new DeliveryNoteDetailModel()
            {
                DeliveryNoteDetailId = (int)reader["DeliveryNoteDetailId"],
                DeliveryNoteId = (int)reader["DeliveryNoteId"],
                ItemTypeId = (int)reader["ItemTypeId"],
                ConsumableId = !Convert.IsDBNull(reader["ConsumableId"]) ? (int?)reader["ConsumableId"] : null,
                MachineId = !Convert.IsDBNull(reader["MachineId"]) ? (int?)reader["MachineId"] : null,
                AccessoryId = !Convert.IsDBNull(reader["AccessoryId"]) ? (int?)reader["AccessoryId"] : null,
                SparePartsId = !Convert.IsDBNull(reader["SparePartsId"]) ? (int?)reader["SparePartsId"] : null,
                RequiredQuantity = (int)reader["RequiredQuantity"],
                UnitRate = (decimal)reader["UnitRate"],
                UnitOfMeasurementId = (int)reader["UnitOfMeasurementId"],
                Amount = (decimal)reader["Amount"],

            };
        }
        /// <summary>
        /// Sends every model field except DeliveryNoteDetailId to the insert procedure. The status
        /// mapping below is the same one used by update and delete.
        /// </summary>
        public async Task<ResultMessage> InsertDeliveryNoteDetail(DeliveryNoteDetailModel objDeliveryNoteDetail)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspDeliveryNoteDetailInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@DeliveryNoteId", objDeliveryNoteDetail.DeliveryNoteId));
                    cmd.Parameters.Add(new SqlParameter("@ItemTypeId", objDeliveryNoteDetail.ItemTypeId));
                    cmd.Parameters.Add(new SqlParameter("@ConsumableId", objDeliveryNoteDetail.ConsumableId));
                    cmd.Parameters.Add(new SqlParameter("@MachineId", objDeliveryNoteDetail.MachineId));
                    cmd.Parameters.Add(new SqlParameter("@AccessoryId", objDeliveryNoteDetail.AccessoryId));
                    cmd.Parameters.Add(new SqlParameter("@SparePartsId", objDeliveryNoteDetail.SparePartsId));
                    cmd.Parameters.Add(new SqlParameter("@RequiredQuantity", objDeliveryNoteDetail.RequiredQuantity));
                    cmd.Parameters.Add(new SqlParameter("@UnitRate", objDeliveryNoteDetail.UnitRate));
                    cmd.Parameters.Add(new SqlParameter("@UnitOfMeasurementId", objDeliveryNoteDetail.UnitOfMeasurementId));
                    cmd.Parameters.Add(new SqlParameter("@Amount", objDeliveryNoteDetail.Amount));
                    cmd.Parameters.Add(new SqlParameter("@IndividualIssuedQuantity", objDeliveryNoteDetail.IndividualIssuedQuantity));

                    try
                    {
                        await sql.OpenAsync();
                        // ExecuteNonQueryAsync returns the affected row count, or -1 when the
                        // procedure reports none (for example with SET NOCOUNT ON). So -1 gives
                        // Success with body -1, while a reported count such as 1 fails the check
                        // below and gives NoRecordFound.
                        var CmdStatus = await cmd.ExecuteNonQueryAsync();
                        if (CmdStatus < 0)
                        {
                            return new ResultMessage() { StatusCode = MessageStatus.Success, MessageBody = CmdStatus };
                        }
                        else //Return no result found
                        {
                            return new ResultMessage() { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception at all, including connection errors and type conversion
                        // errors as well as key violations, is reported as DuplicateRecord with
                        // its message.
                        return new ResultMessage() { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
                    }
                }
            }
        }
        /// <summary>
        /// Sends the same parameters as the insert, plus DeliveryNoteDetailId to identify the row.
        /// Success depends on the same negative row-count rule.
        /// </summary>
        public async Task<ResultMessage> UpdateDeliveryNoteDetail(DeliveryNoteDetailModel objDeliveryNoteDetail)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspDeliveryNoteDetailUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@DeliveryNoteDetailId", objDeliveryNoteDetail.DeliveryNoteDetailId));
                    cmd.Parameters.Add(new SqlParameter("@DeliveryNoteId", objDeliveryNoteDetail.DeliveryNoteId));
                    cmd.Parameters.Add(new SqlParameter("@ItemTypeId", objDeliveryNoteDetail.ItemTypeId));
                    cmd.Parameters.Add(new SqlParameter("@ConsumableId", objDeliveryNoteDetail.ConsumableId));
                    cmd.Parameters.Add(new SqlParameter("@MachineId", objDeliveryNoteDetail.MachineId));
                    cmd.Parameters.Add(new SqlParameter("@AccessoryId", objDeliveryNoteDetail.AccessoryId));
                    cmd.Parameters.Add(new SqlParameter("@SparePartsId", objDeliveryNoteDetail.SparePartsId));
                    cmd.Parameters.Add(new SqlParameter("@RequiredQuantity", objDeliveryNoteDetail.RequiredQuantity));
                    cmd.Parameters.Add(new SqlParameter("@UnitRate", objDeliveryNoteDetail.UnitRate));
                    cmd.Parameters.Add(new SqlParameter("@UnitOfMeasurementId", objDeliveryNoteDetail.UnitOfMeasurementId));
                    cmd.Parameters.Add(new SqlParameter("@Amount", objDeliveryNoteDetail.Amount));
                    cmd.Parameters.Add(new SqlParameter("@IndividualIssuedQuantity", objDeliveryNoteDetail.IndividualIssuedQuantity));

                    try
                    {
                        await sql.OpenAsync();
                        var CmdStatus = await cmd.ExecuteNonQueryAsync();
                        // As in the insert, only a negative count such as -1 counts as Success,
                        // and a positive count gives NoRecordFound.
                        if (CmdStatus < 0)
                        {
                            return new ResultMessage() { StatusCode = MessageStatus.Success, MessageBody = CmdStatus };
                        }
                        else //Return no result found
                        {
                            return new ResultMessage() { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception ex)
                    {
                        // As in the insert, every exception comes back as DuplicateRecord whatever
                        // its cause.
                        return new ResultMessage() { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
                    }
                }
            }
        }
        /// <summary>
        /// Deletes one line item by its own id. Unlike insert and update, an exception here is
        /// reported as Fail.
        /// </summary>
        public async Task<ResultMessage> DeleteDeliveryNoteDetail(int deliveryNoteDetailId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspDeliveryNoteDetailDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@DeliveryNoteDetailId", deliveryNoteDetailId));

                    try
                    {
                        await sql.OpenAsync();
                        var CmdStatus = await cmd.ExecuteNonQueryAsync();
                        // Same rule as the insert: -1 gives Success, and a reported positive count
                        // such as 1 gives NoRecordFound.
                        if (CmdStatus < 0)
                        {
                            return new ResultMessage() { StatusCode = MessageStatus.Success, MessageBody = CmdStatus };
                        }
                        else //Return no result found
                        {
                            return new ResultMessage() { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception ex)
                    {
                        return new ResultMessage() { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }
        }
    }
}
