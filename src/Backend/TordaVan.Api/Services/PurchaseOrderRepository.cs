/*
 * Reads and writes purchase orders through SQL Server stored procedures, and reports each outcome
 * as a ResultMessage whose StatusCode and MessageBody the caller inspects instead of catching
 * exceptions. Each public method opens its own connection from the configured connection string,
 * adds the procedure's parameters, runs it, and hands every returned row to a private mapper that
 * builds a DTO or model. Read methods put the mapped object or list in MessageBody, write methods
 * put the execution count there, and exceptions raised while opening, executing or mapping are
 * caught and their message returned. The connection string is the only state the methods share, so
 * they can be called in any order.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using Microsoft.Extensions.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    /// <summary>
    /// Implements IPurchaseOrderRepository; each call creates and disposes its own SqlConnection,
    /// so an instance holds no open database resources between calls.
    /// </summary>
    public class PurchaseOrderRepository : IPurchaseOrderRepository
    {
        /// <summary>
        /// Read once in the constructor and reused by every method to create a fresh connection.
        /// </summary>
        private readonly string _connectionString;

        public PurchaseOrderRepository(IConfiguration configuration)
        {
            // The null-forgiving operator adds no runtime check, so a missing "DefaultConnection"
            // entry is not detected here.
            _connectionString = configuration.GetConnectionString("DefaultConnection")!;
        }

        /// <summary>
        /// Fetches one purchase order with the company, despatch-to and invoice-to address blocks.
        /// Returns Success with a PurchaseOrderSelectForInvoiceDto, NoRecordFound when the
        /// procedure yields no rows, or Fail with the exception message when opening, executing or
        /// mapping throws.
        /// </summary>
        public async Task<ResultMessage> GetPurchaseOrderSelectForInvoice(int purchaseId)
        {
            // The connection and the command are disposed when the method returns, including
            // returns from inside the catch block.
            using (SqlConnection sql = new SqlConnection(_connectionString))
            using (SqlCommand cmd = new SqlCommand("udspPurchaseOrderSelectForInvoice", sql))
            {
                // Makes ADO.NET call the named procedure and bind the parameters to it, rather
                // than treat the name as SQL text.
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@PurchaseId", purchaseId));

                // Stays null unless the reader yields a row; that null is what selects the
                // NoRecordFound branch below.
                PurchaseOrderSelectForInvoiceDto response = null;
                try
                {
                    // Opening inside the try means an unreachable server or an invalid connection
                    // string comes back as Fail rather than as a thrown exception.
                    await sql.OpenAsync();
                    // Each row overwrites response, so if the procedure returns several rows the
                    // last one is kept; for example, two rows give the values of the second. The
                    // reader is disposed before the result is examined.
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        while (await reader.ReadAsync())
                            response = MapToListForInvoice(reader);

                    if (response != null)
                    {
                        // MessageBody holds the DTO as an object, so callers must cast it back
                        // after checking StatusCode.
                        return new ResultMessage()
                        {
                            StatusCode = MessageStatus.Success,
                            MessageBody = response
                        };
                    }
                    else
                    {
                        // MessageBody carries the status value itself rather than a payload, so
                        // its type differs from the Success case.
                        return new ResultMessage()
                        {
                            StatusCode = MessageStatus.NoRecordFound,
                            MessageBody = MessageStatus.NoRecordFound
                        };
                    }
                }
                catch (Exception ex)
                {
                    // Catches SQL and connection errors as well as mapping failures, such as an
                    // InvalidCastException from a NULL in a column that is cast directly.
                    return new ResultMessage()
                    {
                        StatusCode = MessageStatus.Fail,
                        MessageBody = ex.Message
                    };
                }
            }
        }

        /// <summary>
        /// Copies one row into the invoice DTO by column name. Integer, date, boolean and amount
        /// columns are unboxed with direct casts, so each must arrive as exactly that CLR type and
        /// a NULL in any of them throws into the caller's Fail branch. String columns go through
        /// ToString, which turns DBNull into an empty string. Only the three GST percentages are
        /// tested for DBNull and become null; e.g. IgstPercentage NULL and CgstPercentage 9.00 map
        /// to null and 9.00.
        /// </summary>
        private PurchaseOrderSelectForInvoiceDto MapToListForInvoice(SqlDataReader reader)
        {
            // Column names must match the procedure's result set; a name the reader does not
            // contain makes the indexer throw IndexOutOfRangeException.
            return new PurchaseOrderSelectForInvoiceDto()
            {
                PurchaseId = (int)reader["PurchaseId"],
                InvoiceToCompanyId = (int)reader["InvoiceToCompanyId"],
                InvoiceToSiteId = (int)reader["InvoiceToSiteId"],
                DispatchToPartyId = (int)reader["DispatchToPartyId"],
                DispatchToSiteId = (int)reader["DispatchToSiteId"],
                SupplierId = (int)reader["SupplierId"],
                PurchaseOrderNo = reader["PurchaseOrderNo"].ToString(),
                PurchaseOrderDate = (DateTime)reader["PurchaseOrderDate"],
                PaymentModeAndTerms = reader["PaymentModeAndTerms"].ToString(),
                DeliveryTerms = reader["DeliveryTerms"].ToString(),
                ReferenceOrQuotationNo = reader["ReferenceOrQuotationNo"].ToString(),
                DespatchThrough = reader["DespatchThrough"].ToString(),
                DestinationId = (int)reader["DestinationId"],

                GstApplicable = (bool)reader["GstApplicable"],
                CgstPercentage = Convert.IsDBNull(reader["CgstPercentage"]) ? null : (decimal)reader["CgstPercentage"],
                IgstPercentage = Convert.IsDBNull(reader["IgstPercentage"]) ? null : (decimal)reader["IgstPercentage"],
                SgstPercentage = Convert.IsDBNull(reader["SgstPercentage"]) ? null : (decimal)reader["SgstPercentage"],

                TotalOrderValue = (decimal)reader["TotalOrderValue"],
                CgstAmount = (decimal)reader["CgstAmount"],
                IgstAmount = (decimal)reader["IgstAmount"],
                SgstAmount = (decimal)reader["SgstAmount"],

                OrderClose = (bool)reader["OrderClose"],

                Company = reader["Company"].ToString(),
                CompanyAddress1 = reader["CompanyAddress1"].ToString(),
                CompanyAddress2 = reader["CompanyAddress2"].ToString(),
                CompanyPostOffice = reader["CompanyPostOffice"].ToString(),
                CompanyPoliceStation = reader["CompanyPoliceStation"].ToString(),
                CompanyDistrictName = reader["CompanyDistrictName"].ToString(),
                CompanyCityName = reader["CompanyCityName"].ToString(),
                CompanyAreaName = reader["CompanyAreaName"].ToString(),
                CompanyPincode = reader["CompanyPincode"].ToString(),
                CompanyGstiNumber = reader["CompanyGstiNumber"].ToString(),

                DespatchTo = reader["DespatchTo"].ToString(),
                DespatchToAddress1 = reader["DespatchToAddress1"].ToString(),
                DespatchToAddress2 = reader["DespatchToAddress2"].ToString(),
                DespatchToPostOffice = reader["DespatchToPostOffice"].ToString(),
                DespatchToPoliceStation = reader["DespatchToPoliceStation"].ToString(),
                DespatchToDistrictName = reader["DespatchToDistrictName"].ToString(),
                DespatchToCityName = reader["DespatchToCityName"].ToString(),
                DespatchToAreaName = reader["DespatchToAreaName"].ToString(),
                DespatchToPincode = reader["DespatchToPincode"].ToString(),
                DespatchToGstiNumber = reader["DespatchToGstiNumber"].ToString(),

                InvoiceTo = reader["InvoiceTo"].ToString(),
                InvoiceToAddress1 = reader["InvoiceToAddress1"].ToString(),
                InvoiceToAddress2 = reader["InvoiceToAddress2"].ToString(),
                InvoiceToPostOffice = reader["InvoiceToPostOffice"].ToString(),
                InvoiceToPoliceStation = reader["InvoiceToPoliceStation"].ToString(),
                InvoiceToDistrictName = reader["InvoiceToDistrictName"].ToString(),
                InvoiceToCityName = reader["InvoiceToCityName"].ToString(),
                InvoiceToAreaName = reader["InvoiceToAreaName"].ToString(),
                InvoiceToPincode = reader["InvoiceToPincode"].ToString(),
                InvoiceToGstiNumber = reader["InvoiceToGstiNumber"].ToString(),
            };
        }

        public async Task<ResultMessage> GetAll(int companyId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            using (SqlCommand cmd = new SqlCommand("udspPurchaseOrderSelect", sql))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));

                // Zero rows leave this list empty, and the empty list is then the body returned
                // with Success.
                List<PurchaseOrderDto> response = new List<PurchaseOrderDto>();
                try
                {
                    await sql.OpenAsync();
                    // One DTO is appended per row, in the order the procedure returns them.
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        while (await reader.ReadAsync())
                            response.Add(MapToList(reader));

                    if (response != null)
                    {
                        // MessageBody holds a List<PurchaseOrderDto>.
                        return new ResultMessage()
                        {
                            StatusCode = MessageStatus.Success,
                            MessageBody = response
                        };
                    }
                    else
                    {
                        return new ResultMessage()
                        {
                            StatusCode = MessageStatus.NoRecordFound,
                            MessageBody = MessageStatus.NoRecordFound
                        };
                    }
                }
                catch (Exception ex)
                {
                    // A failure part-way through reading discards the rows already mapped and
                    // returns only the exception message.
                    return new ResultMessage()
                    {
                        StatusCode = MessageStatus.Fail,
                        MessageBody = ex.Message
                    };
                }
            }
        }

        /// <summary>
        /// Maps one row of the company listing. PurchaseDate is read through ToString instead of
        /// being cast to DateTime, so the DTO receives text; if the column has a date type, that
        /// text follows the current culture. The GST percentages become null when NULL, and every
        /// directly cast column throws on NULL.
        /// </summary>
        private PurchaseOrderDto MapToList(SqlDataReader reader)
        {
            // This result set must supply PurchaseDate and the name columns, whereas the same
            // procedure called by GetPurchaseOrderDetails must supply the columns MapToDetail
            // reads.
            return new PurchaseOrderDto()
            {
                PurchaseId = (int)reader["PurchaseId"],
                InvoiceToCompanyId = (int)reader["InvoiceToCompanyId"],
                InvoiceToSiteId = (int)reader["InvoiceToSiteId"],
                DispatchToPartyId = (int)reader["DispatchToPartyId"],
                DispatchToSiteId = (int)reader["DispatchToSiteId"],
                SupplierId = (int)reader["SupplierId"],
                PurchaseOrderNo = reader["PurchaseOrderNo"].ToString(),
                PurchaseDate = reader["PurchaseDate"].ToString(),
                PaymentModeAndTerms = reader["PaymentModeAndTerms"].ToString(),
                DeliveryTerms = reader["DeliveryTerms"].ToString(),
                ReferenceOrQuotationNo = reader["ReferenceOrQuotationNo"].ToString(),
                DespatchThrough = reader["DespatchThrough"].ToString(),
                DestinationId = (int)reader["DestinationId"],

                GstApplicable = (bool)reader["GstApplicable"],
                CgstPercentage = Convert.IsDBNull(reader["CgstPercentage"]) ? null : (decimal)reader["CgstPercentage"],
                IgstPercentage = Convert.IsDBNull(reader["IgstPercentage"]) ? null : (decimal)reader["IgstPercentage"],
                SgstPercentage = Convert.IsDBNull(reader["SgstPercentage"]) ? null : (decimal)reader["SgstPercentage"],


                TotalOrderValue = (decimal)reader["TotalOrderValue"],
                CgstAmount = (decimal)reader["CgstAmount"],
                IgstAmount = (decimal)reader["IgstAmount"],
                SgstAmount = (decimal)reader["SgstAmount"],

                OrderClose = (bool)reader["OrderClose"],

                InvoiceToCompanyName = reader["InvoiceToCompanyName"].ToString(),
                InvoiceToSiteName = reader["InvoiceToSiteName"].ToString(),
                DispatchToPartyName = reader["DispatchToPartyName"].ToString(),
                DispatchToSiteName = reader["DispatchToSiteName"].ToString(),
                SupplierName = reader["SupplierName"].ToString(),
                DestinationName = reader["DestinationName"].ToString(),
            };
        }

        /// <summary>
        /// Builds the full PurchaseOrderModel for GetPurchaseOrderDetails, including GST numbers
        /// and registered addresses for the company site, party site and supplier. Unlike the two
        /// DTO mappers, NULL GST percentages become 0 rather than null, so a caller cannot tell an
        /// unset rate from a zero rate; e.g. SgstPercentage NULL maps to 0. RateOfDuty alone keeps
        /// NULL as null.
        /// </summary>
        private Models.PurchaseOrderModel MapToDetail(SqlDataReader reader)
        {
            // IgstApplicable is cast directly to bool and, like the other direct casts, throws if
            // the column is NULL.
            return new Models.PurchaseOrderModel()
            {
                PurchaseId = (int)reader["PurchaseId"],
                InvoiceToCompanyId = (int)reader["InvoiceToCompanyId"],
                InvoiceToSiteId = (int)reader["InvoiceToSiteId"],
                DispatchToPartyId = (int)reader["DispatchToPartyId"],
                DispatchToSiteId = (int)reader["DispatchToSiteId"],
                SupplierId = (int)reader["SupplierId"],
                PurchaseOrderNo = reader["PurchaseOrderNo"].ToString(),
                PurchaseOrderDate = (DateTime)reader["PurchaseOrderDate"],
                PaymentModeAndTerms = reader["PaymentModeAndTerms"].ToString(),
                DeliveryTerms = reader["DeliveryTerms"].ToString(),
                ReferenceOrQuotationNo = reader["ReferenceOrQuotationNo"].ToString(),
                DespatchThrough = reader["DespatchThrough"].ToString(),
                DestinationId = (int)reader["DestinationId"],

                GstApplicable = (bool)reader["GstApplicable"],
                CgstPercentage = Convert.IsDBNull(reader["CgstPercentage"]) ? 0 : (decimal)reader["CgstPercentage"],
                IgstPercentage = Convert.IsDBNull(reader["IgstPercentage"]) ? 0 : (decimal)reader["IgstPercentage"],
                SgstPercentage = Convert.IsDBNull(reader["SgstPercentage"]) ? 0 : (decimal)reader["SgstPercentage"],


                TotalOrderValue = (decimal)reader["TotalOrderValue"],
                CgstAmount = (decimal)reader["CgstAmount"],
                IgstAmount = (decimal)reader["IgstAmount"],
                SgstAmount = (decimal)reader["SgstAmount"],

                OrderClose = (bool)reader["OrderClose"],

                GstiNumberCompanySite = reader["GstiNumberCompanySite"].ToString(),
                GstiNumberPartySite = reader["GstiNumberPartySite"].ToString(),
                GstiNumberSupplier = reader["GstiNumberSupplier"].ToString(),

                RegisteredAddresPartySite = reader["RegisteredAddresPartySite"].ToString(),
                RegisteredAddressCompanySite = reader["RegisteredAddressCompanySite"].ToString(),
                RegisteredAddressSupplier = reader["RegisteredAddressSupplier"].ToString(),
                DestinationName = reader["DestinationName"].ToString(),

                RateOfDuty = Convert.IsDBNull(reader["RateOfDuty"]) ? null : (decimal?)reader["RateOfDuty"],
                IgstApplicable = (bool)reader["IgstApplicable"],
            };
        }

        /// <summary>
        /// Inserts a purchase order from the model's header, GST and user fields. PurchaseId, the
        /// order total and the GST amounts are not sent as parameters.
        /// </summary>
        public async Task<ResultMessage> InsertPurchaseOrder(Models.PurchaseOrderModel objPurchaseOrder)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            using (SqlCommand cmd = new SqlCommand("udspPurchaseOrderInsert", sql))
            {
                cmd.CommandType = CommandType.StoredProcedure;

                // Parameter names must match the procedure's declared names; each SqlParameter
                // infers its database type from the runtime type of the property value.
                cmd.Parameters.Add(new SqlParameter("@InvoiceToCompanyId", objPurchaseOrder.InvoiceToCompanyId));
                cmd.Parameters.Add(new SqlParameter("@InvoiceToSiteId", objPurchaseOrder.InvoiceToSiteId));
                cmd.Parameters.Add(new SqlParameter("@DispatchToPartyId", objPurchaseOrder.DispatchToPartyId));
                cmd.Parameters.Add(new SqlParameter("@DispatchToSiteId", objPurchaseOrder.DispatchToSiteId));
                cmd.Parameters.Add(new SqlParameter("@SupplierId", objPurchaseOrder.SupplierId));
                cmd.Parameters.Add(new SqlParameter("@PurchaseOrderNo", objPurchaseOrder.PurchaseOrderNo));
                cmd.Parameters.Add(new SqlParameter("@PurchaseOrderDate", objPurchaseOrder.PurchaseOrderDate));
                cmd.Parameters.Add(new SqlParameter("@PaymentModeAndTerms", objPurchaseOrder.PaymentModeAndTerms));
                cmd.Parameters.Add(new SqlParameter("@DeliveryTerms", objPurchaseOrder.DeliveryTerms));
                cmd.Parameters.Add(new SqlParameter("@ReferenceOrQuotationNo", objPurchaseOrder.ReferenceOrQuotationNo));
                cmd.Parameters.Add(new SqlParameter("@DespatchThrough", objPurchaseOrder.DespatchThrough));
                cmd.Parameters.Add(new SqlParameter("@DestinationId", objPurchaseOrder.DestinationId));

                cmd.Parameters.Add(new SqlParameter("@GstApplicable", objPurchaseOrder.GstApplicable));
                // The three percentages are sent as the model holds them, whatever GstApplicable
                // says; no consistency between the flag and the rates is checked here.
                cmd.Parameters.Add(new SqlParameter("@CgstPercentage", objPurchaseOrder.CgstPercentage));
                cmd.Parameters.Add(new SqlParameter("@IgstPercentage", objPurchaseOrder.IgstPercentage));
                cmd.Parameters.Add(new SqlParameter("@SgstPercentage", objPurchaseOrder.SgstPercentage));

                // UserId is sent with every insert and update.
                cmd.Parameters.Add(new SqlParameter("@UserId", objPurchaseOrder.UserId));

                try
                {
                    await sql.OpenAsync();
                    // ExecuteNonQueryAsync returns the number of rows affected as reported by the
                    // procedure, or -1 when no count is reported, for example when the procedure
                    // runs with SET NOCOUNT ON.
                    int result = await cmd.ExecuteNonQueryAsync();
                    // Success is chosen only for a negative result; e.g. -1 returns Success with
                    // MessageBody -1, while a reported count such as 1 falls to the NoRecordFound
                    // branch.
                    if (result < 0)
                    {
                        // MessageBody is the raw count boxed as an int, not the new row's id.
                        return new ResultMessage()
                        {
                            StatusCode = MessageStatus.Success,
                            MessageBody = result
                        };
                    }
                    else
                    {
                        return new ResultMessage()
                        {
                            StatusCode = MessageStatus.NoRecordFound,
                            MessageBody = MessageStatus.NoRecordFound
                        };
                    }
                }
                catch (Exception error)
                {
                    // Every exception here, whatever its cause, is reported as DuplicateRecord,
                    // with the exception message as the body.
                    return new ResultMessage()
                    {
                        StatusCode = MessageStatus.DuplicateRecord,
                        MessageBody = error.Message
                    };
                }
            }
        }

        /// <summary>
        /// Updates the purchase order identified by PurchaseId with the same fields the insert
        /// sends, and picks result codes by the same rules as InsertPurchaseOrder.
        /// </summary>
        public async Task<ResultMessage> UpdatePurchaseOrder(Models.PurchaseOrderModel objPurchaseOrder)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            using (SqlCommand cmd = new SqlCommand("udspPurchaseOrderUpdate", sql))
            {
                cmd.CommandType = CommandType.StoredProcedure;

                // The one parameter the insert does not send; it selects the row to change.
                cmd.Parameters.Add(new SqlParameter("@PurchaseId", objPurchaseOrder.PurchaseId));
                cmd.Parameters.Add(new SqlParameter("@InvoiceToCompanyId", objPurchaseOrder.InvoiceToCompanyId));
                cmd.Parameters.Add(new SqlParameter("@InvoiceToSiteId", objPurchaseOrder.InvoiceToSiteId));
                cmd.Parameters.Add(new SqlParameter("@DispatchToPartyId", objPurchaseOrder.DispatchToPartyId));
                cmd.Parameters.Add(new SqlParameter("@DispatchToSiteId", objPurchaseOrder.DispatchToSiteId));
                cmd.Parameters.Add(new SqlParameter("@SupplierId", objPurchaseOrder.SupplierId));
                cmd.Parameters.Add(new SqlParameter("@PurchaseOrderNo", objPurchaseOrder.PurchaseOrderNo));
                cmd.Parameters.Add(new SqlParameter("@PurchaseOrderDate", objPurchaseOrder.PurchaseOrderDate));
                cmd.Parameters.Add(new SqlParameter("@PaymentModeAndTerms", objPurchaseOrder.PaymentModeAndTerms));
                cmd.Parameters.Add(new SqlParameter("@DeliveryTerms", objPurchaseOrder.DeliveryTerms));
                cmd.Parameters.Add(new SqlParameter("@ReferenceOrQuotationNo", objPurchaseOrder.ReferenceOrQuotationNo));
                cmd.Parameters.Add(new SqlParameter("@DespatchThrough", objPurchaseOrder.DespatchThrough));
                cmd.Parameters.Add(new SqlParameter("@DestinationId", objPurchaseOrder.DestinationId));

                cmd.Parameters.Add(new SqlParameter("@GstApplicable", objPurchaseOrder.GstApplicable));
                cmd.Parameters.Add(new SqlParameter("@CgstPercentage", objPurchaseOrder.CgstPercentage));
                cmd.Parameters.Add(new SqlParameter("@IgstPercentage", objPurchaseOrder.IgstPercentage));
                cmd.Parameters.Add(new SqlParameter("@SgstPercentage", objPurchaseOrder.SgstPercentage));

                cmd.Parameters.Add(new SqlParameter("@UserId", objPurchaseOrder.UserId));

                try
                {
                    await sql.OpenAsync();
                    int result = await cmd.ExecuteNonQueryAsync();
                    // As in the insert, only a negative count, such as the -1 returned when no
                    // count is reported, yields Success.
                    if (result < 0)
                    {
                        return new ResultMessage()
                        {
                            StatusCode = MessageStatus.Success,
                            MessageBody = result
                        };
                    }
                    else
                    {
                        return new ResultMessage()
                        {
                            StatusCode = MessageStatus.NoRecordFound,
                            MessageBody = MessageStatus.NoRecordFound
                        };
                    }
                }
                catch (Exception error)
                {
                    // As in the insert, any failure, including a connection error, is returned as
                    // DuplicateRecord.
                    return new ResultMessage()
                    {
                        StatusCode = MessageStatus.DuplicateRecord,
                        MessageBody = error.Message
                    };
                }
            }
        }

        /// <summary>
        /// Deletes one purchase order by id. It applies the same negative-count rule for Success as
        /// the insert and update, but maps exceptions to Fail rather than DuplicateRecord.
        /// </summary>
        public async Task<ResultMessage> DeletePurchaseOrder(int purchaseId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            using (SqlCommand cmd = new SqlCommand("udspPurchaseOrderDelete", sql))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@PurchaseId", purchaseId));

                try
                {
                    await sql.OpenAsync();
                    int result = await cmd.ExecuteNonQueryAsync();
                    // e.g. -1 returns Success, while a reported count of 1 returns NoRecordFound.
                    if (result < 0)
                    {
                        return new ResultMessage()
                        {
                            StatusCode = MessageStatus.Success,
                            MessageBody = result
                        };
                    }
                    else
                    {
                        return new ResultMessage()
                        {
                            StatusCode = MessageStatus.NoRecordFound,
                            MessageBody = MessageStatus.NoRecordFound
                        };
                    }
                }
                catch (Exception error)
                {
                    return new ResultMessage()
                    {
                        StatusCode = MessageStatus.Fail,
                        MessageBody = error.Message
                    };
                }
            }
        }

        /// <summary>
        /// Returns PurchaseId and PurchaseOrderNo pairs for every row of
        /// udspPurchaseOrderDdlSelect; the procedure takes no parameters, so no company or status
        /// filter is applied here.
        /// </summary>
        public async Task<ResultMessage> GetPurchaseOrderForDdl()
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            using (SqlCommand cmd = new SqlCommand("udspPurchaseOrderDdlSelect", sql))
            {
                cmd.CommandType = CommandType.StoredProcedure;

                // An empty result set leaves this list empty, and that empty list is what the
                // Success branch returns.
                List<Models.PurchaseOrderDropDownModel> response = new List<Models.PurchaseOrderDropDownModel>();
                try
                {
                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        while (await reader.ReadAsync())
                            response.Add(MapToDropDown(reader));

                    if (response != null)
                    {
                        return new ResultMessage()
                        {
                            StatusCode = MessageStatus.Success,
                            MessageBody = response
                        };
                    }
                    else
                    {
                        return new ResultMessage()
                        {
                            StatusCode = MessageStatus.NoRecordFound,
                            MessageBody = MessageStatus.NoRecordFound
                        };
                    }
                }
                catch (Exception ex)
                {
                    return new ResultMessage()
                    {
                        StatusCode = MessageStatus.Fail,
                        MessageBody = ex.Message
                    };
                }
            }
        }

        /// <summary>
        /// Reads only PurchaseId and PurchaseOrderNo; a NULL PurchaseOrderNo becomes an empty
        /// string, and a NULL PurchaseId throws into the caller's Fail branch.
        /// </summary>
        private Models.PurchaseOrderDropDownModel MapToDropDown(SqlDataReader reader)
        {
            return new Models.PurchaseOrderDropDownModel()
            {
                PurchaseId = (int)reader["PurchaseId"],
                PurchaseOrderNo = reader["PurchaseOrderNo"].ToString()
            };
        }

        public async Task<ResultMessage> GetPurchaseOrderDetails(int purchaseId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            using (SqlCommand cmd = new SqlCommand("udspPurchaseOrderSelect", sql))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@PurchaseId", purchaseId));

                // Starts as a freshly constructed model, not null, so when no row matches, the
                // result is Success carrying that unfilled model.
                Models.PurchaseOrderModel response = new Models.PurchaseOrderModel();
                try
                {
                    await sql.OpenAsync();
                    // With several rows the last row's values win, as in the invoice lookup.
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        while (await reader.ReadAsync())
                            response = MapToDetail(reader);

                    if (response != null)
                    {
                        return new ResultMessage()
                        {
                            StatusCode = MessageStatus.Success,
                            MessageBody = response
                        };
                    }
                    else
                    {
                        return new ResultMessage()
                        {
                            StatusCode = MessageStatus.NoRecordFound,
                            MessageBody = MessageStatus.NoRecordFound
                        };
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions from opening, executing or mapping, such as a missing column or a
                    // NULL in a directly cast column, return Fail with the exception message.
                    return new ResultMessage()
                    {
                        StatusCode = MessageStatus.Fail,
                        MessageBody = ex.Message
                    };
                }
            }
        }
    }
}
