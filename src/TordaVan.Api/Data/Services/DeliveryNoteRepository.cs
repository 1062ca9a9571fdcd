/*
 * Reads and writes delivery notes, plus two lookup lists, through SQL Server stored procedures,
 * and reports database outcomes as a ResultMessage. Each public method opens its own connection
 * from the configured connection string, adds parameters, runs one procedure, and maps rows
 * through a private mapper that reads columns by name. The list and detail reads both call
 * udspDeliveryNoteSelect with different parameters, so that procedure's result must carry every
 * column the matching mapper reads. Exceptions from opening, executing or mapping are caught and
 * turned into a Fail or DuplicateRecord status, with the exception message as the body. The only
 * state shared between calls is the connection string.
 */
using TordaVan.Api.Data.Helpers;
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
    /// Holds no per-call state; each method creates and disposes its own connection and command, so
    /// no connection stays open between calls.
    /// </summary>
    public class DeliveryNoteRepository : IDeliveryNoteRepository
    {
        #region Database Connection

        /// <summary>
        /// Read once at construction; every method builds a fresh SqlConnection from it.
        /// </summary>
        private readonly string _connectionString;

        public DeliveryNoteRepository(IConfiguration configuration)
        {
            // GetConnectionString looks under the ConnectionStrings section of configuration, so
            // the DefaultConnection key must exist there for any method to connect.
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// Returns the delivery note rows the select procedure yields for the company, as
        /// DeliveryNoteDto items built by MapToList; on an exception from opening, executing or
        /// mapping it returns Fail with the exception message.
        /// </summary>
        public async Task<ResultMessage> GetAll(int companyId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspDeliveryNoteSelect", sql))
                {
                    // Without StoredProcedure the name would be sent as a plain SQL batch, and the
                    // named parameters would not bind to the procedure's arguments.
                    cmd.CommandType = CommandType.StoredProcedure;

                    //Parameters
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));

                    // Created before the query, so a result with no rows still comes back as
                    // Success with an empty list.
                    List<DeliveryNoteDto> response = new List<DeliveryNoteDto>();

                    try
                    {
                        // Opening inside the try means an unreachable server or a bad connection
                        // string also returns Fail instead of throwing to the caller.
                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            // Rows are mapped one at a time while the reader is open; the reader
                            // is disposed before the result is built, and the connection is
                            // disposed on leaving the outer using.
                            while (await reader.ReadAsync())
                            {
                                response.Add(MapToList(reader));
                            }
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
                    catch (Exception ex)
                    {
                        return new ResultMessage() { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }
        }

        /// <summary>
        /// Maps the reader's current row by column name; the select procedure must return every
        /// column read here, including the name columns, or the indexer throws and GetAll returns
        /// Fail.
        /// </summary>
        private DeliveryNoteDto MapToList(SqlDataReader reader)
        {
            // Non-nullable fields are unboxed with direct casts, so a NULL or a differently typed
            // value in those columns, such as a bigint feeding an int field, throws
            // InvalidCastException; only ConsigneeWorkOrderId, BuyerOrderDate and TotalOrderValue
            // are tested with Convert.IsDBNull and become null. Text fields use ToString, so a
            // NULL arrives as an empty string, and DeliveryDate reaches the DTO as text whatever
            // the column's type.
            return new DeliveryNoteDto()
            {
                DeliveryNoteId = (int)reader["DeliveryNoteId"],
                CompanyId = (int)reader["CompanyId"],
                CompanySiteId = (int)reader["CompanySiteId"],
                ConsigneePartyId = (int)reader["ConsigneePartyId"],
                ConsigneeSiteId = (int)reader["ConsigneeSiteId"],
                ConsigneeWorkOrderId = Convert.IsDBNull(reader["ConsigneeWorkOrderId"]) ? (int?)null : (int?)reader["ConsigneeWorkOrderId"],
                ConsigneeRequisitionId = (int)reader["ConsigneeRequisitionId"],
                BuyerPartyId = (int)reader["BuyerPartyId"],
                BuyerSiteId = (int)reader["BuyerSiteId"],
                DeliveryNoteNo = reader["DeliveryNoteNo"].ToString(),
                DeliveryNoteDate = (DateTime)reader["DeliveryNoteDate"],
                TermsOfPayment = reader["TermsOfPayment"].ToString(),
                SupplierRef = reader["SupplierRef"].ToString(),
                OtherRef = reader["OtherRef"].ToString(),
                BuyerOrderDate = Convert.IsDBNull(reader["BuyerOrderDate"]) ? (DateTime?)null : (DateTime?)reader["BuyerOrderDate"],
                DespatchDocNo = reader["DespatchDocNo"].ToString(),
                DespatchThrough = reader["DespatchThrough"].ToString(),
                DestinationId = (int)reader["DestinationId"],
                BillOfLadingNo = reader["BillOfLadingNo"].ToString(),
                MotorVehicleNo = reader["MotorVehicleNo"].ToString(),
                TermsOfDelivery = reader["TermsOfDelivery"].ToString(),
                TotalOrderValue = Convert.IsDBNull(reader["TotalOrderValue"]) ? (decimal?)null : (decimal?)reader["TotalOrderValue"],
                DestinationName = reader["DestinationName"].ToString(),
                CompanyName = reader["CompanyName"].ToString(),
                CompanySiteName = reader["CompanySiteName"].ToString(),
                ConsigneePartyName = reader["ConsigneePartyName"].ToString(),
                ConsigneeSiteName = reader["ConsigneeSiteName"].ToString(),
                BuyerPartyName = reader["BuyerPartyName"].ToString(),
                BuyerSiteName = reader["BuyerSiteName"].ToString(),
                BuyerOrderNo = reader["BuyerOrderNo"].ToString(),
                WorkOrderNo = reader["WorkOrderNo"].ToString(),
                DeliveryDate = reader["DeliveryDate"].ToString(),
            };

        }

        public async Task<ResultMessage> GetDeliveryNoteDetails(int deliveryNoteId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspDeliveryNoteSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    //Parameters
                    cmd.Parameters.Add(new SqlParameter("@DeliveryNoteId", deliveryNoteId));

                    // Stays null when no row comes back, which selects the NoRecordFound branch
                    // below.
                    DeliveryNoteModel response = null;

                    try
                    {
                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            // Each row overwrites response, so if the procedure returns several
                            // rows the last one wins; for example, rows A then B yield B.
                            while (await reader.ReadAsync())
                            {
                                response = MapToDetail(reader);
                            }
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
                    catch (Exception ex)
                    {
                        return new ResultMessage() { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }
        }
    
        /// <summary>
        /// Shares its first twenty-three column reads with MapToList, with the same cast and NULL
        /// rules, then reads the registered address and GstiNumber columns for the company,
        /// consignee and buyer sites instead of the name columns. The column names here, including
        /// RegisteredAddresConsigneeSite, must match the procedure's output exactly.
        /// </summary>
        private DeliveryNoteModel MapToDetail(SqlDataReader reader)
        {
            return new DeliveryNoteModel()
            {
                DeliveryNoteId = (int)reader["DeliveryNoteId"],
                CompanyId = (int)reader["CompanyId"],
                CompanySiteId = (int)reader["CompanySiteId"],
                ConsigneePartyId = (int)reader["ConsigneePartyId"],
                ConsigneeSiteId = (int)reader["ConsigneeSiteId"],
                ConsigneeWorkOrderId = Convert.IsDBNull(reader["ConsigneeWorkOrderId"]) ? (int?)null : (int?)reader["ConsigneeWorkOrderId"],
                ConsigneeRequisitionId = (int)reader["ConsigneeRequisitionId"],
                BuyerPartyId = (int)reader["BuyerPartyId"],
                BuyerSiteId = (int)reader["BuyerSiteId"],
                DeliveryNoteNo = reader["DeliveryNoteNo"].ToString(),
                DeliveryNoteDate = (DateTime)reader["DeliveryNoteDate"],
                TermsOfPayment = reader["TermsOfPayment"].ToString(),
                SupplierRef = reader["SupplierRef"].ToString(),
                OtherRef = reader["OtherRef"].ToString(),
                BuyerOrderDate = Convert.IsDBNull(reader["BuyerOrderDate"]) ? (DateTime?)null : (DateTime?)reader["BuyerOrderDate"],
                DespatchDocNo = reader["DespatchDocNo"].ToString(),
                DespatchThrough = reader["DespatchThrough"].ToString(),
                DestinationId = (int)reader["DestinationId"],
                BillOfLadingNo = reader["BillOfLadingNo"].ToString(),
                MotorVehicleNo = reader["MotorVehicleNo"].ToString(),
                TermsOfDelivery = reader["TermsOfDelivery"].ToString(),
                TotalOrderValue = Convert.IsDBNull(reader["TotalOrderValue"]) ? (decimal?)null : (decimal?)reader["TotalOrderValue"],
                DestinationName = reader["DestinationName"].ToString(),
                RegisteredAddressCompanySite = reader["RegisteredAddressCompanySite"].ToString(),
                GstiNumberCompanySite = reader["GstiNumberCompanySite"].ToString(),
                RegisteredAddresConsigneeSite = reader["RegisteredAddresConsigneeSite"].ToString(),
                GstiNumberConsigneeSite = reader["GstiNumberConsigneeSite"].ToString(),
                RegisteredAddressBuyerSite = reader["RegisteredAddressBuyerSite"].ToString(),
                GstiNumberBuyerSite = reader["GstiNumberBuyerSite"].ToString()
            };

        }
    
        /// <summary>
        /// Sends the model's fields to the insert procedure and expects it to select the new key as
        /// the first column of the first row; a positive key is returned as the Success body.
        /// </summary>
        public async Task<ResultMessage> InsertDeliveryNote(DeliveryNoteModel objDeliveryNote)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspDeliveryNoteInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    //Parameters
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", objDeliveryNote.CompanyId));
                    cmd.Parameters.Add(new SqlParameter("@CompanySiteId", objDeliveryNote.CompanySiteId));
                    cmd.Parameters.Add(new SqlParameter("@ConsigneePartyId", objDeliveryNote.ConsigneePartyId));
                    cmd.Parameters.Add(new SqlParameter("@ConsigneeSiteId", objDeliveryNote.ConsigneeSiteId));
                    // Boxing the nullable gives null when it has no value, and ?? swaps in
                    // DBNull.Value so SQL NULL is sent explicitly; a parameter whose Value is
                    // plain null is treated by SqlClient as not supplied.
                    cmd.Parameters.Add(new SqlParameter("@ConsigneeWorkOrderId", (object)objDeliveryNote.ConsigneeWorkOrderId ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@ConsigneeRequisitionId", objDeliveryNote.ConsigneeRequisitionId));
                    cmd.Parameters.Add(new SqlParameter("@BuyerPartyId", objDeliveryNote.BuyerPartyId));
                    cmd.Parameters.Add(new SqlParameter("@BuyerSiteId", objDeliveryNote.BuyerSiteId));
                    cmd.Parameters.Add(new SqlParameter("@DeliveryNoteNo", objDeliveryNote.DeliveryNoteNo));
                    cmd.Parameters.Add(new SqlParameter("@DeliveryNoteDate", objDeliveryNote.DeliveryNoteDate));
                    cmd.Parameters.Add(new SqlParameter("@TermsOfPayment", objDeliveryNote.TermsOfPayment));
                    cmd.Parameters.Add(new SqlParameter("@SupplierRef", objDeliveryNote.SupplierRef));
                    cmd.Parameters.Add(new SqlParameter("@OtherRef", objDeliveryNote.OtherRef));
                    cmd.Parameters.Add(new SqlParameter("@DespatchThrough", objDeliveryNote.DespatchThrough));
                    cmd.Parameters.Add(new SqlParameter("@DestinationId", objDeliveryNote.DestinationId));
                    cmd.Parameters.Add(new SqlParameter("@BillOfLadingNo", objDeliveryNote.BillOfLadingNo));
                    cmd.Parameters.Add(new SqlParameter("@MotorVehicleNo", objDeliveryNote.MotorVehicleNo));
                    cmd.Parameters.Add(new SqlParameter("@TermsOfDelivery", objDeliveryNote.TermsOfDelivery));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objDeliveryNote.UserId));
                    
                    try
                    {
                        await sql.OpenAsync();
                        // ExecuteScalarAsync returns only the first column of the first row; if
                        // the procedure returns no row the result is null, result.ToString()
                        // throws, and the catch below handles it.
                        object result = await cmd.ExecuteScalarAsync();
                        // Going through ToString lets a decimal or string key convert as well; for
                        // example, a decimal scalar of 42 becomes "42" and then 42.
                        int returnId = Convert.ToInt32(result.ToString());
                        
                        // Zero or a negative value from the procedure is reported as
                        // NoRecordFound, not as an error.
                        if(returnId > 0)
                        {
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = returnId };
                        }
                        else
                        {
                            return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception ex)
                    {
                        // Every exception here, whether a key violation, a timeout or a failed
                        // connection, is reported as DuplicateRecord, so the status alone does not
                        // distinguish them; the exception message carries the detail.
                        return new ResultMessage() { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
                    }
                }
            }
        }

        /// <summary>
        /// Sends the full model, keyed by DeliveryNoteId, to the update procedure and reads no rows
        /// back.
        /// </summary>
        public async Task<ResultMessage> UpdateDeliveryNote(DeliveryNoteModel objDeliveryNote)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspDeliveryNoteUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    //Parameters
                    cmd.Parameters.Add(new SqlParameter("@DeliveryNoteId", objDeliveryNote.DeliveryNoteId));
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", objDeliveryNote.CompanyId));
                    cmd.Parameters.Add(new SqlParameter("@CompanySiteId", objDeliveryNote.CompanySiteId));
                    cmd.Parameters.Add(new SqlParameter("@ConsigneePartyId", objDeliveryNote.ConsigneePartyId));
                    cmd.Parameters.Add(new SqlParameter("@ConsigneeSiteId", objDeliveryNote.ConsigneeSiteId));
                    cmd.Parameters.Add(new SqlParameter("@ConsigneeWorkOrderId", (object)objDeliveryNote.ConsigneeWorkOrderId ?? DBNull.Value));
                    cmd.Parameters.Add(new SqlParameter("@ConsigneeRequisitionId", objDeliveryNote.ConsigneeRequisitionId));
                    cmd.Parameters.Add(new SqlParameter("@BuyerPartyId", objDeliveryNote.BuyerPartyId));
                    cmd.Parameters.Add(new SqlParameter("@BuyerSiteId", objDeliveryNote.BuyerSiteId));
                    cmd.Parameters.Add(new SqlParameter("@DeliveryNoteNo", objDeliveryNote.DeliveryNoteNo));
                    cmd.Parameters.Add(new SqlParameter("@DeliveryNoteDate", objDeliveryNote.DeliveryNoteDate));
                    cmd.Parameters.Add(new SqlParameter("@TermsOfPayment", objDeliveryNote.TermsOfPayment));
                    cmd.Parameters.Add(new SqlParameter("@SupplierRef", objDeliveryNote.SupplierRef));
                    cmd.Parameters.Add(new SqlParameter("@OtherRef", objDeliveryNote.OtherRef));
                    cmd.Parameters.Add(new SqlParameter("@DespatchThrough", objDeliveryNote.DespatchThrough));
                    cmd.Parameters.Add(new SqlParameter("@DestinationId", objDeliveryNote.DestinationId));
                    cmd.Parameters.Add(new SqlParameter("@BillOfLadingNo", objDeliveryNote.BillOfLadingNo));
                    cmd.Parameters.Add(new SqlParameter("@MotorVehicleNo", objDeliveryNote.MotorVehicleNo));
                    cmd.Parameters.Add(new SqlParameter("@TermsOfDelivery", objDeliveryNote.TermsOfDelivery));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objDeliveryNote.UserId));
                        
                    try
                    {
                        await sql.OpenAsync();
                        // ExecuteNonQueryAsync returns the affected row count, or -1 when the
                        // procedure reports no count, as with SET NOCOUNT ON.
                        int result = await cmd.ExecuteNonQueryAsync();

                        // Success is tied to a negative return: -1 gives Success with -1 as the
                        // body, while any count of zero or more, such as 1 updated row reported,
                        // gives NoRecordFound. Changing how the procedure reports row counts flips
                        // this outcome.
                        if(result < 0)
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
                        // As in the insert, any exception maps to DuplicateRecord with the
                        // exception message.
                        return new ResultMessage() { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
                    }
                }
            }
        }

        /// <summary>
        /// Deletes by id through the delete procedure and applies the same negative-count rule as
        /// the update.
        /// </summary>
        public async Task<ResultMessage> DeleteDeliveryNote(int deliveryNoteId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspDeliveryNoteDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    //Parameters
                    cmd.Parameters.Add(new SqlParameter("@DeliveryNoteId", deliveryNoteId));

                    try
                    {
                        await sql.OpenAsync();
                        int result = await cmd.ExecuteNonQueryAsync();

                        if(result < 0)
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
                        // Unlike insert and update, failures here are reported as Fail.
                        return new ResultMessage() { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }
        }
    
        /// <summary>
        /// Returns the id and number pairs of delivery notes for one consignee work order as
        /// DeliveryNoteForDdlModel items; an empty result is Success with an empty list.
        /// </summary>
        public async Task<ResultMessage> GetDeliveryNoteForDdl(int consigneeWorkOrderId)
        {
            using(SqlConnection sql = new SqlConnection(_connectionString))
            {
                using(SqlCommand cmd = new SqlCommand("udspDeliveryNoteDdlSelect",sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@ConsigneeWorkOrderId", consigneeWorkOrderId));
                    List<DeliveryNoteForDdlModel> response = new List<DeliveryNoteForDdlModel>();

                    try
                    {
                        await sql.OpenAsync();
                        using(SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while(await reader.ReadAsync())
                            {
                                response.Add(MapToDropDown(reader));
                            }
                        }

                        if(response != null)
                        {
                            return new ResultMessage {StatusCode = MessageStatus.Success, MessageBody = response};
                        }
                        else
                        {
                            return new ResultMessage {StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound};
                        }
                    }
                    catch(Exception exception)
                    {
                        return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = exception.Message};
                    }
                }
            }
        }

        /// <summary>
        /// Reads only DeliveryNoteId and DeliveryNoteNo, so extra columns from the procedure do not
        /// affect this mapper; DeliveryNoteId must be a non-NULL int or the cast throws.
        /// </summary>
        private DeliveryNoteForDdlModel MapToDropDown(SqlDataReader reader)
        {
            return new DeliveryNoteForDdlModel()
            {
                DeliveryNoteId = (int)reader["DeliveryNoteId"],
                DeliveryNoteNo = reader["DeliveryNoteNo"].ToString()
            };
        }
        
        /// <summary>
        /// Lists machines for a site from udspSiteMachineSelect; it shares nothing with the
        /// delivery note calls except the connection string and the ResultMessage conventions.
        /// </summary>
        public async Task<ResultMessage> GetSiteMachineData(int SiteId)
        {
            using(SqlConnection sql = new SqlConnection(_connectionString))
            {
                using(SqlCommand cmd = new SqlCommand("udspSiteMachineSelect",sql)) 
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@SiteId",SiteId));
                    List<SiteMachineModel> response = new List<SiteMachineModel>();

                    try
                    {
                        await sql.OpenAsync();
                        using(SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while(await reader.ReadAsync())
                            {
                                response.Add(MapToValues(reader));
                            }
                        }

                        if(response != null)
                        {
                            return new ResultMessage{StatusCode = MessageStatus.Success, MessageBody = response};
                        }
                        else
                        {
                            return new ResultMessage{StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound};
                        }
                    }
                    catch(Exception exception)
                    {
                        return new ResultMessage{StatusCode = MessageStatus.Fail, MessageBody = exception.Message};
                    }
                }
            }
        }

        /// <summary>
        /// MachineId is unboxed directly, so a NULL or non-int value throws inside the try and
        /// GetSiteMachineData returns Fail; MachineNo arrives as text.
        /// </summary>
        private SiteMachineModel MapToValues(SqlDataReader reader)
        {
            return new SiteMachineModel()
            {
                MachineId = (int)reader["MachineId"],
                MachineNo = reader["MachineNo"].ToString()
            };
        }

        #endregion Database Connection

    }
}
