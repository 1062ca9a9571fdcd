/*
 * Reads and writes sales orders in SQL Server through stored procedures and wraps every outcome in
 * a ResultMessage. Each public method opens its own SqlConnection from the one configured
 * connection string, binds its arguments as named parameters, and runs a single procedure. Read
 * methods stream rows through a private mapper that turns each row into a DTO or model. Write
 * methods decide their status from the count that ExecuteNonQueryAsync returns. Exceptions are
 * caught and returned as a status code with the exception message, so callers branch on StatusCode
 * instead of catching. No state is shared between calls beyond the connection string, and the
 * methods can be called in any order.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace TordaVan.Api.Data.Services
{
    public class SalesOrderRepository : ISalesOrderRepository
    {
        /// <summary>
        /// Read once at construction and reused for every call; each method builds and disposes its
        /// own connection from it, so the repository holds no open connection between calls.
        /// </summary>
        private readonly string? _connectionString;
        public SalesOrderRepository(IConfiguration configuration)
        {
            // If no "DefaultConnection" entry exists, this is null. The problem then surfaces only
            // when a method opens its connection inside its try block, so it comes back through
            // that method's catch as a ResultMessage rather than as a thrown exception.
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        public async Task<ResultMessage> GetAll(int companyId)
        {
            using (SqlConnection sql = new(_connectionString))
            {
                using (SqlCommand cmd = new("udspSalesOrderSelect", sql))
                {
                    // StoredProcedure makes the command text a procedure name, and the parameters
                    // are bound by their @ names rather than spliced into SQL text.
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));
                    // Created before the try block, so with zero rows the Success result carries
                    // an empty list.
                    List<SalesOrderDto> response = new();
                    try
                    {
                        // Opening inside the try block means connection failures such as a bad
                        // connection string or an unreachable server are returned as Fail instead
                        // of propagating.
                        await sql.OpenAsync();
                        // The reader is declared with using, so it is disposed before the command
                        // and connection that enclose it.
                        using var reader = await cmd.ExecuteReaderAsync();
                        while (await reader.ReadAsync())
                        {
                            // If a cast in MapToList fails on any row, the exception leaves the
                            // loop and the catch returns Fail. Rows already mapped are discarded,
                            // so the caller never gets a partial list.
                            response.Add(MapToList(reader));
                        }
                        if (response != null)
                        {
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response };
                        }
                        return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };

                    }
                    catch (Exception ex)
                    {
                        // The exception message itself becomes the body, so database error text
                        // reaches whoever reads the ResultMessage.
                        return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }
        }

        /// <summary>
        /// Builds a SalesOrderDto from the current row by column name. The direct (int), (bool) and
        /// (decimal) casts need non-NULL columns of exactly those types, and a DBNull or a
        /// differently typed value throws InvalidCastException. String columns go through ToString,
        /// so a NULL there becomes an empty string instead of throwing.
        /// </summary>
        private SalesOrderDto MapToList(SqlDataReader reader)
        {
            // CustomerDate is read as text through ToString, whatever its SQL type, so its format
            // is decided here and not by the caller. The detail and invoice mappers instead read
            // CustomerOrderDate as a DateTime.
            return new SalesOrderDto
            {
                SalesOrderId = (int)reader["SalesOrderId"],
                SupplierId = (int)reader["SupplierId"],
                ConsigneePartyId = (int)reader["ConsigneePartyId"],
                ConsigneeSiteId = (int)reader["ConsigneeSiteId"],
                BuyerPartyId = (int)reader["BuyerPartyId"],
                BuyerSiteId = (int)reader["BuyerSiteId"],
                CustomerOrderNo = reader["CustomerOrderNo"].ToString(),
                CustomerDate = reader["CustomerDate"].ToString(),
                PaymentModeAndTerms = reader["PaymentModeAndTerms"].ToString(),
                DeliveryTerms = reader["DeliveryTerms"].ToString(),
                ReferenceOrQuotationNo = reader["ReferenceOrQuotationNo"].ToString(),
                DespatchThrough = reader["DespatchThrough"].ToString(),
                DestinationId = (int)reader["DestinationId"],
                GstApplicable = (bool)reader["GstApplicable"],
                CgstPercentage = (decimal)reader["CgstPercentage"],
                IgstPercentage = (decimal)reader["IgstPercentage"],
                SgstPercentage = (decimal)reader["SgstPercentage"],
                TotalOrderValue = (decimal)reader["TotalOrderValue"],
                CgstAmount= (decimal)reader["CgstAmount"],
                IgstAmount = (decimal)reader["IgstAmount"],
                SgstAmount = (decimal)reader["SgstAmount"],
                OrderClose = (bool)reader["OrderClose"],
                SupplierName = reader["SupplierName"].ToString(),
                ConsigneePartyName = reader["ConsigneePartyName"].ToString(),
                ConsigneeSiteName = reader["ConsigneeSiteName"].ToString(),
                BuyerPartyName = reader["BuyerPartyName"].ToString(),
                BuyerSiteName = reader["BuyerSiteName"].ToString(),
                DestinationName = reader["DestinationName"].ToString()
            };
        }

        public async Task<ResultMessage> GetSalesOrderDetails(int salesOrderId)
        {
            using (SqlConnection sql = new(_connectionString))
            {
                using (SqlCommand cmd = new("udspSalesOrderSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@SalesOrderId", salesOrderId));
                    // This default instance is what the Success result carries when the procedure
                    // returns no rows, since the loop then never assigns it.
                    SalesOrderModel response = new();
                    try
                    {
                        await sql.OpenAsync();
                        using var reader = await cmd.ExecuteReaderAsync();
                        while (await reader.ReadAsync())
                        {
                            // Each row replaces the previous one, so only the last row survives.
                            // For example, if three rows come back, the third becomes the
                            // response.
                            response = MapToDetail(reader);
                        }
                        if (response != null)
                        {
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response };
                        }
                        return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };

                    }
                    catch (Exception ex)
                    {
                        return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }
        }

        /// <summary>
        /// Maps a row into the full SalesOrderModel. Unlike MapToList, it casts CustomerOrderDate
        /// to DateTime, so that column must hold a non-NULL date, and it also reads registered
        /// addresses, GST numbers, RateOfDuty and IgstApplicable.
        /// </summary>
        private SalesOrderModel MapToDetail(SqlDataReader reader)
        {
            // RateOfDuty is the only column here checked against DBNull, and it maps to null when
            // absent. Every other cast column must be non-NULL, or the whole call returns Fail.
            return new SalesOrderModel
            {
                SalesOrderId = (int)reader["SalesOrderId"],
                SupplierId = (int)reader["SupplierId"],
                ConsigneePartyId = (int)reader["ConsigneePartyId"],
                ConsigneeSiteId = (int)reader["ConsigneeSiteId"],
                BuyerPartyId = (int)reader["BuyerPartyId"],
                BuyerSiteId = (int)reader["BuyerSiteId"],
                CustomerOrderNo = reader["CustomerOrderNo"].ToString(),
                CustomerOrderDate = (DateTime)reader["CustomerOrderDate"],
                PaymentModeAndTerms = reader["PaymentModeAndTerms"].ToString(),
                DeliveryTerms = reader["DeliveryTerms"].ToString(),
                ReferenceOrQuotationNo = reader["ReferenceOrQuotationNo"].ToString(),
                DespatchThrough = reader["DespatchThrough"].ToString(),
                DestinationId = (int)reader["DestinationId"],
                GstApplicable = (bool)reader["GstApplicable"],
                CgstPercentage = (decimal)reader["CgstPercentage"],
                IgstPercentage = (decimal)reader["IgstPercentage"],
                SgstPercentage = (decimal)reader["SgstPercentage"],
                TotalOrderValue = (decimal)reader["TotalOrderValue"],
                CgstAmount = (decimal)reader["CgstAmount"],
                IgstAmount = (decimal)reader["IgstAmount"],
                SgstAmount = (decimal)reader["SgstAmount"],
                OrderClose = (bool)reader["OrderClose"],
                RegisteredAddressSupplier=reader["RegisteredAddressSupplier"].ToString(),
                GstiNumberSupplier=reader["GstiNumberSupplier"].ToString(),
                RegisteredAddresConsigneeSite=reader["RegisteredAddresConsigneeSite"].ToString(),
                GstiNumberConsigneeSite=reader["GstiNumberConsigneeSite"].ToString(),
                RegisteredAddressBuyerSite=reader["RegisteredAddressBuyerSite"].ToString(),
                GstiNumberBuyerSite=reader["GstiNumberBuyerSite"].ToString(),
                DestinationName = reader["DestinationName"].ToString(),
                RateOfDuty = reader["RateOfDuty"] != DBNull.Value ? (decimal)reader["RateOfDuty"] : null,
                IgstApplicable=(bool)reader["IgstApplicable"]
            };
        }

        /// <summary>
        /// Creates an order by sending 17 named parameters, the order fields plus UserId, to
        /// udspSalesOrderInsert. No SalesOrderId is sent. TotalOrderValue and the three GST amounts
        /// that the read mappers expose are not passed either.
        /// </summary>
        public async Task<ResultMessage> InsertSalesOrder(SalesOrderModel objSalesOrder)
        {
            using (SqlConnection sql = new(_connectionString))
            {
                using (SqlCommand cmd = new("udspSalesOrderInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // The SqlParameter(name, value) overload infers the SQL type from the runtime
                    // value. A property that is null leaves the parameter without a value rather
                    // than sending SQL NULL, which only DBNull.Value does.
                    cmd.Parameters.Add(new SqlParameter("@SupplierId", objSalesOrder.SupplierId));
                    cmd.Parameters.Add(new SqlParameter("@ConsigneePartyId", objSalesOrder.ConsigneePartyId));
                    cmd.Parameters.Add(new SqlParameter("@ConsigneeSiteId", objSalesOrder.ConsigneeSiteId));
                    cmd.Parameters.Add(new SqlParameter("@BuyerPartyId", objSalesOrder.BuyerPartyId));
                    cmd.Parameters.Add(new SqlParameter("@BuyerSiteId", objSalesOrder.BuyerSiteId));
                    cmd.Parameters.Add(new SqlParameter("@CustomerOrderNo", objSalesOrder.CustomerOrderNo));
                    cmd.Parameters.Add(new SqlParameter("@CustomerOrderDate", objSalesOrder.CustomerOrderDate));
                    cmd.Parameters.Add(new SqlParameter("@PaymentModeAndTerms", objSalesOrder.PaymentModeAndTerms));
                    cmd.Parameters.Add(new SqlParameter("@DeliveryTerms", objSalesOrder.DeliveryTerms));
                    cmd.Parameters.Add(new SqlParameter("@ReferenceOrQuotationNo", objSalesOrder.ReferenceOrQuotationNo));
                    cmd.Parameters.Add(new SqlParameter("@DespatchThrough", objSalesOrder.DespatchThrough));
                    cmd.Parameters.Add(new SqlParameter("@DestinationId", objSalesOrder.DestinationId));
                    cmd.Parameters.Add(new SqlParameter("@GstApplicable", objSalesOrder.GstApplicable));
                    cmd.Parameters.Add(new SqlParameter("@CgstPercentage", objSalesOrder.CgstPercentage));
                    cmd.Parameters.Add(new SqlParameter("@IgstPercentage", objSalesOrder.IgstPercentage));
                    cmd.Parameters.Add(new SqlParameter("@SgstPercentage", objSalesOrder.SgstPercentage));
                    // UserId is taken from the model and passed with the order fields.
                    cmd.Parameters.Add(new SqlParameter("@UserId", objSalesOrder.UserId));

                    try
                    {
                        await sql.OpenAsync();
                        // The returned count is the number of rows the procedure reports as
                        // affected. If it reports none, for example when it sets NOCOUNT ON,
                        // SqlCommand returns -1.
                        int response = await cmd.ExecuteNonQueryAsync();
                        // A negative count gives Success with that count as the body. Zero or a
                        // positive count gives NoRecordFound. For example, -1 becomes Success with
                        // body -1, and 1 becomes NoRecordFound.
                        if (response < 0)
                        {
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response };
                        }
                        return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };

                    }
                    catch (Exception ex)
                    {
                        // Any exception, including an open failure or a SQL error, is returned
                        // with StatusCode DuplicateRecord and the exception message. The read
                        // methods use Fail for the same situation.
                        return new ResultMessage { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
                    }
                }
            }
        }

        public async Task<ResultMessage> UpdateSalesOrder(SalesOrderModel objSalesOrder)
        {
            using (SqlConnection sql = new(_connectionString))
            {
                using (SqlCommand cmd = new("udspSalesOrderUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // SalesOrderId is the only parameter this method adds beyond the insert set.
                    cmd.Parameters.Add(new SqlParameter("@SalesOrderId", objSalesOrder.SalesOrderId));
                    cmd.Parameters.Add(new SqlParameter("@SupplierId", objSalesOrder.SupplierId));
                    cmd.Parameters.Add(new SqlParameter("@ConsigneePartyId", objSalesOrder.ConsigneePartyId));
                    cmd.Parameters.Add(new SqlParameter("@ConsigneeSiteId", objSalesOrder.ConsigneeSiteId));
                    cmd.Parameters.Add(new SqlParameter("@BuyerPartyId", objSalesOrder.BuyerPartyId));
                    cmd.Parameters.Add(new SqlParameter("@BuyerSiteId", objSalesOrder.BuyerSiteId));
                    cmd.Parameters.Add(new SqlParameter("@CustomerOrderNo", objSalesOrder.CustomerOrderNo));
                    cmd.Parameters.Add(new SqlParameter("@CustomerOrderDate", objSalesOrder.CustomerOrderDate));
                    cmd.Parameters.Add(new SqlParameter("@PaymentModeAndTerms", objSalesOrder.PaymentModeAndTerms));
                    cmd.Parameters.Add(new SqlParameter("@DeliveryTerms", objSalesOrder.DeliveryTerms));
                    cmd.Parameters.Add(new SqlParameter("@ReferenceOrQuotationNo", objSalesOrder.ReferenceOrQuotationNo));
                    cmd.Parameters.Add(new SqlParameter("@DespatchThrough", objSalesOrder.DespatchThrough));
                    cmd.Parameters.Add(new SqlParameter("@DestinationId", objSalesOrder.DestinationId));
                    cmd.Parameters.Add(new SqlParameter("@GstApplicable", objSalesOrder.GstApplicable));
                    cmd.Parameters.Add(new SqlParameter("@CgstPercentage", objSalesOrder.CgstPercentage));
                    cmd.Parameters.Add(new SqlParameter("@IgstPercentage", objSalesOrder.IgstPercentage));
                    cmd.Parameters.Add(new SqlParameter("@SgstPercentage", objSalesOrder.SgstPercentage));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objSalesOrder.UserId));
                    
                    try
                    {
                        await sql.OpenAsync();
                        int response = await cmd.ExecuteNonQueryAsync();
                        // Uses the same count rule as InsertSalesOrder: negative means Success,
                        // and zero or more means NoRecordFound.
                        if (response < 0)
                        {
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response };
                        }
                        return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };

                    }
                    catch (Exception ex)
                    {
                        // As in InsertSalesOrder, every exception comes back under DuplicateRecord
                        // with the exception message.
                        return new ResultMessage { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
                    }
                }
            }
        }

        /// <summary>
        /// Removes one order by id through udspSalesOrderDelete and reports the outcome with the
        /// same count rule as the insert and update methods.
        /// </summary>
        public async Task<ResultMessage> DeleteSalesOrder(int salesOrderId)
        {
            using (SqlConnection sql = new(_connectionString))
            {
                using (SqlCommand cmd = new("udspSalesOrderDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@SalesOrderId", salesOrderId));
                    
                    try
                    {
                        await sql.OpenAsync();
                        int response = await cmd.ExecuteNonQueryAsync();
                        // A negative count yields Success and anything else yields NoRecordFound,
                        // as in InsertSalesOrder.
                        if (response < 0)
                        {
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response };
                        }
                        return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };

                    }
                    catch (Exception ex)
                    {
                        // Unlike the insert and update methods, an exception here is reported as
                        // Fail.
                        return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }
        }

        /// <summary>
        /// Returns the id and customer order number of the orders that udspSalesOrderDdlSelect
        /// yields, as a List of SalesOrderDropDownModel. The procedure takes no parameters, so the
        /// rows returned are not filtered by company here.
        /// </summary>
        public async Task<ResultMessage> GetSalesOrderForDdl()
        {
            using (SqlConnection sql = new(_connectionString))
            {
                using (SqlCommand cmd = new("udspSalesOrderDdlSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    List<SalesOrderDropDownModel> response = new();
                    try
                    {
                        await sql.OpenAsync();
                        using var reader = await cmd.ExecuteReaderAsync();
                        while (await reader.ReadAsync())
                        {
                            // Rows are mapped one at a time. A cast failure on any row returns
                            // Fail and drops the rows already read.
                            response.Add(MapToDropDown(reader));
                        }
                        if (response != null)
                        {
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response };
                        }
                        return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };

                    }
                    catch (Exception ex)
                    {
                        return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }
        }
        /// <summary>
        /// Reads only SalesOrderId and CustomerOrderNo. The id cast needs a non-NULL int, and a
        /// NULL order number becomes an empty string.
        /// </summary>
        private SalesOrderDropDownModel MapToDropDown(SqlDataReader reader)
        {
            return new SalesOrderDropDownModel
            {
                SalesOrderId = (int)reader["SalesOrderId"],
                CustomerOrderNo = reader["CustomerOrderNo"].ToString()
                
            };
        }

        public async Task<ResultMessage> GetSalesOrderSelectForSalesInvoice(int salesOrderId)
        {
            using (SqlConnection sql = new(_connectionString))
            {
                using (SqlCommand cmd = new("udspSalesOrderSelectForSalesInvoice", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@SalesOrderId", salesOrderId));
                    // If no row comes back, this empty DTO is returned under Success.
                    SalesOrderSelectForInvoiceDto response = new();
                    try
                    {
                        await sql.OpenAsync();
                        using var reader = await cmd.ExecuteReaderAsync();
                        while (await reader.ReadAsync())
                        {
                            // As in GetSalesOrderDetails, each row overwrites the last, so with
                            // several rows only the final one is kept.
                            response = MapToListForInvoice(reader);
                        }
                        if (response != null)
                        {
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response };
                        }
                        return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };

                    }
                    catch (Exception ex)
                    {
                        return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }
        }
        /// <summary>
        /// Maps a row into the invoice DTO: the order fields, followed by three address blocks for
        /// the company, the despatch-to party and the invoice-to party, all as strings.
        /// </summary>
        private SalesOrderSelectForInvoiceDto MapToListForInvoice(SqlDataReader reader)
        {
            // Unlike MapToList and MapToDetail, the three GST percentages, the three GST amounts
            // and TotalOrderValue are all checked against DBNull and mapped to null. For example,
            // an order with no IGST row value gets IgstAmount null instead of throwing. The ids,
            // CustomerOrderDate, GstApplicable and OrderClose must still be non-NULL.
            return new SalesOrderSelectForInvoiceDto
            {
                SalesOrderId = (int)reader["SalesOrderId"],
                SupplierId = (int)reader["SupplierId"],
                ConsigneePartyId = (int)reader["ConsigneePartyId"],
                ConsigneeSiteId = (int)reader["ConsigneeSiteId"],
                BuyerPartyId = (int)reader["BuyerPartyId"],
                BuyerSiteId = (int)reader["BuyerSiteId"],
                CustomerOrderNo = reader["CustomerOrderNo"].ToString(),
                CustomerOrderDate = (DateTime)reader["CustomerOrderDate"],
                PaymentModeAndTerms = reader["PaymentModeAndTerms"].ToString(),
                DeliveryTerms = reader["DeliveryTerms"].ToString(),
                ReferenceOrQuotationNo = reader["ReferenceOrQuotationNo"].ToString(),
                DespatchThrough = reader["DespatchThrough"].ToString(),
                DestinationId = (int)reader["DestinationId"],
                GstApplicable = (bool)reader["GstApplicable"],
                CgstPercentage = reader["CgstPercentage"] != DBNull.Value ? (decimal)reader["CgstPercentage"] : null,
                IgstPercentage = reader["IgstPercentage"] != DBNull.Value ? (decimal)reader["IgstPercentage"] : null,
                SgstPercentage = reader["SgstPercentage"] != DBNull.Value ? (decimal)reader["SgstPercentage"] : null,
                TotalOrderValue = reader["TotalOrderValue"] != DBNull.Value ? (decimal)reader["TotalOrderValue"] : null,
                CgstAmount = reader["CgstAmount"] != DBNull.Value ? (decimal)reader["CgstAmount"] : null,
                IgstAmount = reader["IgstAmount"] != DBNull.Value ? (decimal)reader["IgstAmount"] : null,
                SgstAmount = reader["SgstAmount"] != DBNull.Value ? (decimal)reader["SgstAmount"] : null,
                OrderClose = (bool)reader["OrderClose"],
                Company=reader["Company"].ToString(),
                CompanyAddress1=reader["CompanyAddress1"].ToString(),
                CompanyAddress2=reader["CompanyAddress2"].ToString(),
                CompanyPostOffice=reader["CompanyPostOffice"].ToString(),
                CompanyPoliceStation=reader["CompanyPoliceStation"].ToString(),
                CompanyDistrictName=reader["CompanyDistrictName"].ToString(),
                CompanyCityName=reader["CompanyCityName"].ToString(),
                CompanyAreaName=reader["CompanyAreaName"].ToString(),
                CompanyPincode=reader["CompanyPincode"].ToString(),
                CompanyGstiNumber=reader["CompanyGstiNumber"].ToString(),
                DespatchTo=reader["DespatchTo"].ToString(),
                DespatchToAddress1=reader["DespatchToAddress1"].ToString(),
                DespatchToAddress2=reader["DespatchToAddress2"].ToString(),
                DespatchToPostOffice=reader["DespatchToPostOffice"].ToString(),
                DespatchToPoliceStation=reader["DespatchToPoliceStation"].ToString(),
                DespatchToDistrictName=reader["DespatchToDistrictName"].ToString(),
                DespatchToCityName=reader["DespatchToCityName"].ToString(),
                DespatchToAreaName=reader["DespatchToAreaName"].ToString(),
                DespatchToPincode=reader["DespatchToPincode"].ToString(),
                DespatchToGstiNumber=reader["DespatchToGstiNumber"].ToString(),
                InvoiceTo=reader["InvoiceTo"].ToString(),
                InvoiceToAddress1=reader["InvoiceToAddress1"].ToString(),
                InvoiceToAddress2=reader["InvoiceToAddress2"].ToString(),
                InvoiceToPostOffice=reader["InvoiceToPostOffice"].ToString(),
                InvoiceToPoliceStation=reader["InvoiceToPoliceStation"].ToString(),
                InvoiceToDistrictName=reader["InvoiceToDistrictName"].ToString(),
                InvoiceToCityName=reader["InvoiceToCityName"].ToString(),
                InvoiceToAreaName=reader["InvoiceToAreaName"].ToString(),
                InvoiceToPincode=reader["InvoiceToPincode"].ToString(),
                InvoiceToGstiNumber=reader["InvoiceToGstiNumber"].ToString()
            };
        }
        
    }
}
