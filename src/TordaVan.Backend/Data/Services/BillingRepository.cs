/*
 * Reads and writes billing records in SQL Server through stored procedures, wrapping the outcome
 * of each database call in a ResultMessage. Each public method opens its own connection from the
 * configured connection string, runs one procedure, and disposes the connection and command on
 * return, so calls share nothing but that string. The two read methods call the same select
 * procedure, with or without a billing id, and turn each row into a list item or a detail model
 * through a private mapper. The three write methods bind model fields as named parameters and turn
 * the integer from ExecuteNonQueryAsync into a status.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using Microsoft.AspNetCore.Http;
using MimeKit.Encodings;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace TordaVan.Api.Data.Services
{
   /// <summary>
   /// Repository behind IBillingRepository; it holds no open connection between calls, so one
   /// instance can serve concurrent requests as long as the connection string stays the same.
   /// </summary>
   public class BillingRepository: IBillingRepository
    {
        /// <summary>
        /// Set once in the constructor and only read afterwards; every method builds a fresh
        /// SqlConnection from it.
        /// </summary>
        private readonly string _connectionString;
        public BillingRepository(Microsoft.Extensions.Configuration.IConfiguration configuration)
        {
            // Reads the entry named "DefaultConnection" from the configuration's ConnectionStrings
            // section at construction time, so later configuration changes are not picked up by
            // this instance.
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// Returns every row of udspBillingSelect as a list of BillingDto in the order the reader
        /// yields them, with the list itself as the message body on success.
        /// </summary>
        public async Task<ResultMessage> GetAll()
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspBillingSelect", sql))
                {
                    // Marks the command text as a procedure name, so parameters travel by name
                    // rather than being spliced into SQL text.
                    cmd.CommandType = CommandType.StoredProcedure;

                    List<BillingDto> response = new List<BillingDto>();
                    try
                    {
                        // Opening inside the try means a connection failure is reported through
                        // the Fail branch below rather than thrown to the caller.
                        await sql.OpenAsync();

                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                // One DTO per row; a mapping exception on any row abandons the
                                // whole list and lands in the catch.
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
                        // Catches anything from opening, executing or mapping, including a cast
                        // failure inside MapToList, and passes back only the exception message as
                        // the body.
                        return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };

                    }
                }
            }
        }
        /// <summary>
        /// Builds a list-level DTO from the reader's current row. Non-nullable columns are cast
        /// directly, so a DBNull in, say, BillingId throws InvalidCastException, which GetAll
        /// reports as Fail. Only ConsigneeWorkOrderId, DeliveryNoteId and DeliveryNoteDate are
        /// checked with Convert.IsDBNull and become null. Text columns go through ToString, so a
        /// DBNull there arrives as an empty string, not null. Dates come twice: as DateTime values
        /// and as the procedure's preformatted string columns.
        /// </summary>
        private BillingDto MapToList(SqlDataReader reader)
        {
            return new BillingDto()
            {
                BillingId = (int)reader["BillingId"],
                CompanyId = (int)reader["CompanyId"],
                CompanySiteId = (int)reader["CompanySiteId"],
                ConsigneePartyId = (int)reader["ConsigneePartyId"],
                ConsigneeSiteId = (int)reader["ConsigneeSiteId"],
               ConsigneeWorkOrderId = Convert.IsDBNull(reader["ConsigneeWorkOrderId"]) ? null : (int?)reader["ConsigneeWorkOrderId"],
                DeliveryNoteId = Convert.IsDBNull(reader["DeliveryNoteId"]) ? null : (int?)reader["DeliveryNoteId"],
                BuyerPartyId = (int)reader["BuyerPartyId"],
                BuyerSiteId = (int)reader["BuyerSiteId"],
                BuyerOrderNo = reader["BuyerOrderNo"].ToString(),
                BillingInvoiceNo = reader["BillingInvoiceNo"].ToString(),
                BillingDate = (DateTime)reader["BillingDate"],
                SuppliersReference = reader["SuppliersReference"].ToString(),
                OtherReference = reader["OtherReference"].ToString(),
                DespatchDocumentNo = reader["DespatchDocumentNo"].ToString(),
                DeliveryNoteDate = Convert.IsDBNull(reader["DeliveryNoteDate"]) ? null : (DateTime?)reader["DeliveryNoteDate"],
                TermsOfPayment = reader["TermsOfPayment"].ToString(),
                DespatchedThrough = reader["DespatchedThrough"].ToString(),
                DestinationId = (int)reader["DestinationId"],
                TermsOfDelivery = reader["TermsOfDelivery"].ToString(),
                CompanyName = reader["CompanyName"].ToString(),
                CompanySiteName = reader["CompanySiteName"].ToString(),
                ConsigneePartyName = reader["ConsigneePartyName"].ToString(),
                ConsigneeSiteName = reader["ConsigneeSiteName"].ToString(),
                BuyerPartyName = reader["BuyerPartyName"].ToString(),
                BuyerSiteName = reader["BuyerSiteName"].ToString(),
                DestinationName = reader["DestinationName"].ToString(),
                BillingDateString = reader["BillingDateString"].ToString(),
                DeliveryNoteDateString = reader["DeliveryNoteDateString"].ToString(),
                DeliveryNoteNo = reader["DeliveryNoteNo"].ToString(),
            };
        }

        /// <summary>
        /// Fetches one billing record as a BillingModel, using the same procedure as GetAll but
        /// filtered by the given id.
        /// </summary>
        public async Task<ResultMessage> GetBillingDetails(int billingId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspBillingSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // Supplying @BillingId is the only difference from the GetAll call to
                    // udspBillingSelect.
                    cmd.Parameters.Add(new SqlParameter("@BillingId", billingId));
                    // Stays null when the reader returns no rows, which is what routes the result
                    // to NoRecordFound below.
                    BillingModel response = null;
                    try
                    {
                        await sql.OpenAsync();

                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                // Each row overwrites the previous one, so if several rows come
                                // back the last one is returned; if none do, response stays null.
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
                        // Same handling as GetAll: any failure becomes Fail carrying just the
                        // exception message.
                        return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };

                    }
                }
            }
        }
        /// <summary>
        /// Builds the detail model from the current row. It reads registered address and GstiNumber
        /// columns for the company, consignee and buyer sites that MapToList does not, and skips
        /// BuyerOrderNo and most name columns. If the result set lacks any column named here, the
        /// reader indexer throws IndexOutOfRangeException and GetBillingDetails reports Fail. Null
        /// handling matches MapToList: three nullable columns are checked, text columns become
        /// empty strings, and other casts throw.
        /// </summary>
        private BillingModel MapToDetail(SqlDataReader reader)
        {
            return new BillingModel()
            {

                BillingId = (int)reader["BillingId"],
                CompanyId = (int)reader["CompanyId"],
                CompanySiteId = (int)reader["CompanySiteId"],
                ConsigneePartyId = (int)reader["ConsigneePartyId"],
                ConsigneeSiteId = (int)reader["ConsigneeSiteId"],
                ConsigneeWorkOrderId = Convert.IsDBNull(reader["ConsigneeWorkOrderId"]) ? null : (int?)reader["ConsigneeWorkOrderId"],
                DeliveryNoteId = Convert.IsDBNull(reader["DeliveryNoteId"]) ? null : (int?)reader["DeliveryNoteId"],
                BuyerPartyId = (int)reader["BuyerPartyId"],
                BuyerSiteId = (int)reader["BuyerSiteId"],
                BillingInvoiceNo = reader["BillingInvoiceNo"].ToString(),
                BillingDate = (DateTime)reader["BillingDate"],
                SuppliersReference = reader["SuppliersReference"].ToString(),
                OtherReference = reader["OtherReference"].ToString(),
                DespatchDocumentNo = reader["DespatchDocumentNo"].ToString(),
                DeliveryNoteDate = Convert.IsDBNull(reader["DeliveryNoteDate"]) ? null : (DateTime?)reader["DeliveryNoteDate"],
                DespatchedThrough = reader["DespatchedThrough"].ToString(),
                TermsOfPayment = reader["TermsOfPayment"].ToString(),
                DestinationId = (int)reader["DestinationId"],
                TermsOfDelivery = reader["TermsOfDelivery"].ToString(),
                RegisteredAddressCompanySite = reader["RegisteredAddressCompanySite"].ToString(),
                GstiNumberCompanySite = reader["GstiNumberCompanySite"].ToString(),
                RegisteredAddresConsigneeSite = reader["RegisteredAddresConsigneeSite"].ToString(),
                GstiNumberConsigneeSite = reader["GstiNumberConsigneeSite"].ToString(),
                RegisteredAddressBuyerSite = reader["RegisteredAddressBuyerSite"].ToString(),
                GstiNumberBuyerSite = reader["GstiNumberBuyerSite"].ToString(),
                DestinationName = reader["DestinationName"].ToString(),
            };
        }
        /// <summary>
        /// Inserts a billing record from the model; BillingId is not sent, and the remaining
        /// columns are passed one parameter each.
        /// </summary>
        public async Task<ResultMessage> InsertBilling(BillingModel objBilling)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspBillingInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", objBilling.CompanyId));
                    cmd.Parameters.Add(new SqlParameter("@CompanySiteId", objBilling.CompanySiteId));
                    cmd.Parameters.Add(new SqlParameter("@ConsigneePartyId", objBilling.ConsigneePartyId));
                    cmd.Parameters.Add(new SqlParameter("@ConsigneeSiteId", objBilling.ConsigneeSiteId));
                    cmd.Parameters.Add(new SqlParameter("@ConsigneeWorkOrderId", objBilling.ConsigneeWorkOrderId));
                    cmd.Parameters.Add(new SqlParameter("@DeliveryNoteId", objBilling.DeliveryNoteId));
                    cmd.Parameters.Add(new SqlParameter("@BuyerPartyId", objBilling.BuyerPartyId));
                    cmd.Parameters.Add(new SqlParameter("@BuyerSiteId", objBilling.BuyerSiteId));
                    cmd.Parameters.Add(new SqlParameter("@BillingInvoiceNo", objBilling.BillingInvoiceNo));
                    cmd.Parameters.Add(new SqlParameter("@BillingDate", objBilling.BillingDate));
                    cmd.Parameters.Add(new SqlParameter("@SuppliersReference", objBilling.SuppliersReference));
                    cmd.Parameters.Add(new SqlParameter("@OtherReference", objBilling.OtherReference));
                    cmd.Parameters.Add(new SqlParameter("@DespatchDocumentNo", objBilling.DespatchDocumentNo));
                    cmd.Parameters.Add(new SqlParameter("@DeliveryNoteDate", objBilling.DeliveryNoteDate));
                    cmd.Parameters.Add(new SqlParameter("@TermsOfPayment", objBilling.TermsOfPayment));
                    cmd.Parameters.Add(new SqlParameter("@DespatchedThrough", objBilling.DespatchedThrough));
                    cmd.Parameters.Add(new SqlParameter("@DestinationId", objBilling.DestinationId));
                    cmd.Parameters.Add(new SqlParameter("@TermsOfDelivery", objBilling.TermsOfDelivery));
                    try
                    {
                        await sql.OpenAsync();
                        // The returned integer is the affected-row count as the server reports it
                        // for the procedure call.
                        int result = await cmd.ExecuteNonQueryAsync();
                        // Only a negative count counts as success: for example -1 gives Success
                        // with -1 as the body, while 0 or 1 gives NoRecordFound.
                        if (result < 0)
                        {
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = result };
                        }
                        else
                        {
                            return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception e)
                    {
                        // Every exception here, whatever its cause, is reported as DuplicateRecord
                        // with the exception message as the body.
                        return new ResultMessage { StatusCode = MessageStatus.DuplicateRecord, MessageBody = e.Message };

                    }

                }
            }
        }
        /// <summary>
        /// Updates an existing record identified by objBilling.BillingId, sending the same fields
        /// as InsertBilling plus the id.
        /// </summary>
        public async Task<ResultMessage> UpdateBilling(BillingModel objBilling)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspBillingUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // Because the command is a stored procedure call, parameters bind by name, so
                    // the order of these Add calls does not matter.
                    cmd.Parameters.Add(new SqlParameter("@BillingId", objBilling.BillingId));
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", objBilling.CompanyId));
                    cmd.Parameters.Add(new SqlParameter("@CompanySiteId", objBilling.CompanySiteId));
                    cmd.Parameters.Add(new SqlParameter("@ConsigneePartyId", objBilling.ConsigneePartyId));
                    cmd.Parameters.Add(new SqlParameter("@ConsigneeSiteId", objBilling.ConsigneeSiteId));
                    cmd.Parameters.Add(new SqlParameter("@ConsigneeWorkOrderId", objBilling.ConsigneeWorkOrderId));
                    cmd.Parameters.Add(new SqlParameter("@DeliveryNoteId", objBilling.DeliveryNoteId));
                    cmd.Parameters.Add(new SqlParameter("@BuyerPartyId", objBilling.BuyerPartyId));
                    cmd.Parameters.Add(new SqlParameter("@BuyerSiteId", objBilling.BuyerSiteId));
                    cmd.Parameters.Add(new SqlParameter("@BillingInvoiceNo", objBilling.BillingInvoiceNo));
                    cmd.Parameters.Add(new SqlParameter("@BillingDate", objBilling.BillingDate));
                    cmd.Parameters.Add(new SqlParameter("@SuppliersReference", objBilling.SuppliersReference));
                    cmd.Parameters.Add(new SqlParameter("@OtherReference", objBilling.OtherReference));
                    cmd.Parameters.Add(new SqlParameter("@DespatchDocumentNo", objBilling.DespatchDocumentNo));
                    cmd.Parameters.Add(new SqlParameter("@DeliveryNoteDate", objBilling.DeliveryNoteDate));
                    cmd.Parameters.Add(new SqlParameter("@TermsOfPayment", objBilling.TermsOfPayment));
                    cmd.Parameters.Add(new SqlParameter("@DespatchedThrough", objBilling.DespatchedThrough));
                    cmd.Parameters.Add(new SqlParameter("@DestinationId", objBilling.DestinationId));
                    cmd.Parameters.Add(new SqlParameter("@TermsOfDelivery", objBilling.TermsOfDelivery));
                    try
                    {
                        await sql.OpenAsync();
                        int result = await cmd.ExecuteNonQueryAsync();
                        // Same mapping as InsertBilling: a negative count means Success, zero or
                        // more means NoRecordFound.
                        if (result < 0)
                        {
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = result };
                        }
                        else
                        {
                            return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception e)
                    {
                        // As in InsertBilling, any failure is labelled DuplicateRecord rather than
                        // Fail.
                        return new ResultMessage { StatusCode = MessageStatus.DuplicateRecord, MessageBody = e.Message };

                    }

                }
            }
        }
        /// <summary>
        /// Deletes the record with the given id through udspBillingDelete and reports the outcome
        /// in the same shape as the other write methods.
        /// </summary>
        public async Task<ResultMessage> DeleteBilling(int billingId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspBillingDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@BillingId", billingId));

                    try
                    {
                        await sql.OpenAsync();
                        int result = await cmd.ExecuteNonQueryAsync();
                        // A negative count returns Success with that count; zero or a positive
                        // count returns NoRecordFound.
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
                        // Unlike insert and update, failures here are reported as Fail, so callers
                        // see a different status for the same kind of exception depending on the
                        // operation.
                        return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };

                    }
                }
            }
        }
    }
}
