/*
 * Loads the printable data for one billing by running the stored procedure
 * udspBillingForPrintReport with the billing id and turning every result row into a
 * BillingForPrintDto. GetAll owns the connection, command and reader for one call and hands each
 * positioned row to MapToList, which reads the columns by name. The rows are collected in order
 * into a list that is returned inside a ResultMessage. Any exception raised while opening,
 * executing, reading or mapping becomes a Fail result carrying the exception message instead of
 * propagating to the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using Microsoft.Extensions.Configuration;

namespace TordaVan.Api.Data.Services
{
    /// <summary>
    /// Keeps no state beyond the connection string, so a fresh connection is opened and disposed on
    /// every GetAll call.
    /// </summary>
    public class BillingForPrintRepository : IBillingForPrintRepository
    {
        /// <summary>
        /// Read once at construction and reused for every query; a change to configuration after
        /// construction is not picked up by this instance.
        /// </summary>
        private readonly string _connectionString;

        public BillingForPrintRepository(IConfiguration configuration)
        {
            // Reads the ConnectionStrings:DefaultConnection entry; a missing entry is not checked
            // here and only surfaces when the connection is opened inside GetAll's try block,
            // where it becomes a Fail result.
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// Returns Success with a List&lt;BillingForPrintDto&gt; holding one entry per row in the
        /// order the procedure returns them, or Fail with the exception text when anything in the
        /// try block throws.
        /// </summary>
        public async Task<ResultMessage> GetAll(int billingId)
        {
            // The nested using blocks dispose the reader, command and connection even on the early
            // returns from the try and catch blocks, so no connection is left open.
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspBillingForPrintReport", sql))
                {
                    // Without StoredProcedure the command text would be sent as a plain SQL batch
                    // and the @BillingId parameter would not bind as the procedure's argument.
                    cmd.CommandType = CommandType.StoredProcedure;
                    // billingId is an int variable, so this binds through the object overload and
                    // the parameter is inferred as an int; no check is made that the id exists.
                    cmd.Parameters.Add(new SqlParameter("@BillingId", billingId));
                   
                    // Created before the try so the rows read so far are in scope, though a
                    // failure part way through discards them and returns only the error.
                    var response = new List<BillingForPrintDto>();

                    try
                    {
                        // Opening inside the try means connection failures, such as a bad or
                        // missing connection string, are reported through the Fail result rather
                        // than thrown.
                        await sql.OpenAsync();

                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            // Each ReadAsync advances to the next row; MapToList must be called
                            // only while the reader is positioned on a row, which this loop
                            // guarantees.
                            while (await reader.ReadAsync())
                            {
                                // A mapping failure on any single row, such as a cast on a NULL
                                // column, aborts the whole call into the catch block.
                                response.Add(MapToList(reader));
                            }
                        }

                        // With zero rows the list is empty but not null, so the caller receives
                        // Success with an empty list; the comparison is made against the list
                        // reference, not its count.
                        return response != null
                            ? new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response }
                            : new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                    }
                    catch (Exception ex)
                    {
                        // Only ex.Message is kept; the exception type and stack trace are dropped,
                        // so callers distinguish outcomes solely by StatusCode.
                        return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }
        }
  
        /// <summary>
        /// Reads the reader's current row by column name, so column order in the procedure's result
        /// does not matter but every named column must be present or an IndexOutOfRangeException is
        /// thrown.
        /// </summary>
        private BillingForPrintDto MapToList(SqlDataReader reader)
        {
            // Three read patterns are used: nullable ids and amounts test for DBNull first and map
            // it to null; fields cast directly with (int), (long) or (decimal) require a non-NULL
            // value of exactly that SQL type, because unboxing fails otherwise (for example a
            // decimal GstRate column returned as float throws InvalidCastException); and text
            // fields use ToString, which turns DBNull into an empty string. Date columns such as
            // BillingDate, DeliveryNoteDate and BuyerOrderDate are also read through ToString, so
            // their text follows the current thread culture rather than a fixed format. SrlNo is
            // read as long, so the procedure must return it as bigint. Each row yields one DTO
            // carrying both the party and address columns and that row's particular, amount and
            // tax columns.
            return new BillingForPrintDto
            {
                // ================================
                // Identifiers
                // ================================
                BillingId = (int)reader["BillingId"],
                CompanyId = (int)reader["CompanyId"],
                CompanySiteId = (int)reader["CompanySiteId"],
                ConsigneePartyId = (int)reader["ConsigneePartyId"],
                ConsigneeSiteId = (int)reader["ConsigneeSiteId"],
                ConsigneeWorkOrderId = reader["ConsigneeWorkOrderId"] != DBNull.Value ? (int?)reader["ConsigneeWorkOrderId"] : null,
                BuyerPartyId = (int)reader["BuyerPartyId"],
                BuyerSiteId = (int)reader["BuyerSiteId"],
                DeliveryNoteId = reader["DeliveryNoteId"] != DBNull.Value ? (int?)reader["DeliveryNoteId"] : null,

                // ================================
                // Invoice/Delivery/Order Numbers
                // ================================
                BuyerOrderNo = reader["BuyerOrderNo"].ToString(),
                BillingInvoiceNo = reader["BillingInvoiceNo"].ToString(),
                BillingDate = reader["BillingDate"].ToString(),
                SuppliersReference = reader["SuppliersReference"].ToString(),
                OtherReference = reader["OtherReference"].ToString(),
                DespatchDocumentNo = reader["DespatchDocumentNo"].ToString(),
                DeliveryNoteDate = reader["DeliveryNoteDate"].ToString(),
                TermsOfPayment = reader["TermsOfPayment"].ToString(),
                DespatchedThrough = reader["DespatchedThrough"].ToString(),
                DestinationId = (int)reader["DestinationId"],
                TermsOfDelivery = reader["TermsOfDelivery"].ToString(),
                DeliveryNoteNo = reader["DeliveryNoteNo"].ToString(),
                BuyerOrderDate = reader["BuyerOrderDate"].ToString(),
                DestinationName = reader["DestinationName"].ToString(),

                // ================================
                // Invoice-To Fields
                // ================================
                InvoiceToCompanySiteName = reader["InvoiceToCompanySiteName"].ToString(),
                InvoiceToAddress1 = reader["InvoiceToAddress1"].ToString(),
                InvoiceToAddress2 = reader["InvoiceToAddress2"].ToString(),
                InvoiceToPostOffice = reader["InvoiceToPostOffice"].ToString(),
                InvoiceToPoliceStation = reader["InvoiceToPoliceStation"].ToString(),
                InvoiceToDistrictName = reader["InvoiceToDistrictName"].ToString(),
                InvoiceToCityName = reader["InvoiceToCityName"].ToString(),
                InvoiceToAreaName = reader["InvoiceToAreaName"].ToString(),
                InvoiceToPincode = reader["InvoiceToPincode"].ToString(),
                InvoiceToGstiNumber = reader["InvoiceToGstiNumber"].ToString(),
                InvoiceToPanNumber = reader["InvoiceToPanNumber"].ToString(),
                InvoiceToBankName = reader["InvoiceToBankName"].ToString(),
                InvoiceToAccountNo = reader["InvoiceToAccountNo"].ToString(),
                InvoiceToBankBranchName = reader["InvoiceToBankBranchName"].ToString(),
                InvoiceToBankIfsc = reader["InvoiceToBankIfsc"].ToString(),
                InvoiceToUdyogAadhaarNo = reader["InvoiceToUdyogAadhaarNo"].ToString(),

                // ================================
                // Consignee Fields
                // ================================
                Consignee = reader["Consignee"].ToString(),
                ConsigneeAddress1 = reader["ConsigneeAddress1"].ToString(),
                ConsigneeAddress2 = reader["ConsigneeAddress2"].ToString(),
                ConsigneePostOffice = reader["ConsigneePostOffice"].ToString(),
                ConsigneePoliceStation = reader["ConsigneePoliceStation"].ToString(),
                ConsigneeDistrictName = reader["ConsigneeDistrictName"].ToString(),
                ConsigneeCityName = reader["ConsigneeCityName"].ToString(),
                ConsigneeAreaName = reader["ConsigneeAreaName"].ToString(),
                ConsigneePincode = reader["ConsigneePincode"].ToString(),
                ConsigneeGstiNumber = reader["ConsigneeGstiNumber"].ToString(),
                ConsigneeCinNumber = reader["ConsigneeCinNumber"].ToString(),
                ConsigneePanNumber = reader["ConsigneePanNumber"].ToString(),
                ConsigneeUdyogAadhaarNo = reader["ConsigneeUdyogAadhaarNo"].ToString(),
                ConsigneeContactNo1 = reader["ConsigneeContactNo1"].ToString(),
                ConsigneeEmailId1 = reader["ConsigneeEmailId1"].ToString(),
                ConsigneeStateName = reader["ConsigneeStateName"].ToString(),
                ConsigneeStateCode = reader["ConsigneeStateCode"].ToString(),

                // ================================
                // Buyer Fields
                // ================================
                Buyer = reader["Buyer"].ToString(),
                BuyerAddress1 = reader["BuyerAddress1"].ToString(),
                BuyerAddress2 = reader["BuyerAddress2"].ToString(),
                BuyerPostOffice = reader["BuyerPostOffice"].ToString(),
                BuyerPoliceStation = reader["BuyerPoliceStation"].ToString(),
                BuyerDistrictName = reader["BuyerDistrictName"].ToString(),
                BuyerCityName = reader["BuyerCityName"].ToString(),
                BuyerAreaName = reader["BuyerAreaName"].ToString(),
                BuyerPincode = reader["BuyerPincode"].ToString(),
                BuyerGstiNumber = reader["BuyerGstiNumber"].ToString(),
                BuyerCinNumber = reader["BuyerCinNumber"].ToString(),
                BuyerContactNo1 = reader["BuyerContactNo1"].ToString(),
                BuyerEmailId1 = reader["BuyerEmailId1"].ToString(),
                BuyerPanNumber = reader["BuyerPanNumber"].ToString(),
                BuyerUdyogAadhaarNo = reader["BuyerUdyogAadhaarNo"].ToString(),
                BuyerStateName = reader["BuyerStateName"].ToString(),
                BuyerStateCode = reader["BuyerStateCode"].ToString(),

                // ================================
                // Service / Particulars Section
                // ================================
                SrlNo = (long)reader["SrlNo"],
                ServiceTypeId = (int)reader["ServiceTypeId"],
                ParticularDetail = reader["ParticularDetail"].ToString(),
                ParticularAmount = reader["ParticularAmount"] != DBNull.Value ? (decimal?)reader["ParticularAmount"] : null,

                // ================================
                // GST / Tax / Amount Section
                // ================================
                CgstAmount = reader["CgstAmount"] != DBNull.Value ? (decimal?)reader["CgstAmount"] : null,
                SgstAmount = reader["SgstAmount"] != DBNull.Value ? (decimal?)reader["SgstAmount"] : null,
                IgstAmount = reader["IgstAmount"] != DBNull.Value ? (decimal?)reader["IgstAmount"] : null,
                RoundOff = reader["RoundOff"] != DBNull.Value ? (decimal?)reader["RoundOff"] : null,
                TotalAmount = reader["TotalAmount"] != DBNull.Value ? (decimal?)reader["TotalAmount"] : null,
                HsnSacCode = reader["HsnSacCode"].ToString(),
                GstRate = (decimal)reader["GstRate"],

                // ================================
                // Invoice-To State / Contact
                // ================================
                InvoiceToStateName = reader["InvoiceToStateName"].ToString(),
                InvoiceToStateCode = reader["InvoiceToStateCode"].ToString(),
                InvoiceToContactNo1 = reader["InvoiceToContactNo1"].ToString(),
                InvoiceToEmailId1 = reader["InvoiceToEmailId1"].ToString(),
                InvoiceToCinNumber = reader["InvoiceToCinNumber"].ToString(),

                // ================================
                // Service / Tax Split
                // ================================
                ServiceTypeName = reader["ServiceTypeName"].ToString(),
                CgstPercentage = (decimal)reader["CgstPercentage"],
                SgstPercentage = (decimal)reader["SgstPercentage"],
                IgstPercentage = (decimal)reader["IgstPercentage"],

                // ================================
                // Totals and Taxable Values
                // ================================
                OrderValueInWords = reader["OrderValueInWords"].ToString(),
                TotalTaxAmount = (decimal)reader["TotalTaxAmount"],
                TaxableValue = (decimal)reader["TaxableValue"],
                TaxAmountInWords = reader["TaxAmountInWords"].ToString()
            };
        }


    }
}
