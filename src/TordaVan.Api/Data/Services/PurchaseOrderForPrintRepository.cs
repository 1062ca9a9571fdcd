/*
 * Runs a stored procedure that returns the print data for one purchase order, and turns each row
 * it yields into a PurchaseOrderForPrintDto. GetAll opens a new connection for each call, passes
 * the purchase id, reads every row through MapToList and wraps the list in a ResultMessage.
 * MapToList reads order-level fields, including the invoice, dispatch and supplier addresses and
 * the tax totals, together with line-level fields such as SrlNo, PurchaseDetailId and quantities
 * from the same row. The connection string read in the constructor is the only state kept between
 * calls.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using Microsoft.Extensions.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    /// <summary>The purchase order for print repository.</summary>
    public class PurchaseOrderForPrintRepository : IPurchaseOrderForPrintRepository
    {
        /// <summary>The connection string.</summary>
        private readonly string _connectionString;
        /// <summary>
        /// Initializes a new instance of the <see cref="PurchaseOrderForPrintRepository"/> class.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        public PurchaseOrderForPrintRepository(IConfiguration configuration)
        {
            // Read once when the repository is built and reused for every GetAll call. Each call
            // still opens its own connection with this string.
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>Gets all.</summary>
        /// <param name="purchaseId">The purchase identifier.</param>
        /// <returns>the all.</returns>
        public async Task<ResultMessage> GetAll(int purchaseId)
        {
            // The using blocks dispose the command and connection on every exit path, including
            // the returns inside the try and the catch, so no connection stays open after GetAll
            // returns.
            using (var sql = new SqlConnection(_connectionString))
            using (var cmd = new SqlCommand("udspPurchaseOrderForPrintReport", sql))
            {
                // Makes the command text name a procedure rather than hold SQL text, so
                // @PurchaseId is bound as a procedure argument by name.
                cmd.CommandType = CommandType.StoredProcedure;
                // This constructor takes the value as object and infers the SQL type from the
                // boxed int.
                cmd.Parameters.Add(new SqlParameter("@PurchaseId", purchaseId));
                // The list is created before the try, so it exists even when no row is read. Rows
                // are added in the order the procedure returns them.
                var response = new List<PurchaseOrderForPrintDto>();
                try
                {
                    // Opening inside the try means a connection failure is caught below and
                    // returned as a Fail result rather than thrown to the caller.
                    await sql.OpenAsync();

                    using (var reader = await cmd.ExecuteReaderAsync())
                    {
                        // Each row becomes one DTO with both order and line columns. For example,
                        // a purchase with three lines returned as three rows gives three DTOs that
                        // repeat the same order fields with different line values.
                        while (await reader.ReadAsync())
                        {
                            response.Add(MapToList(reader));
                        }
                    }

                    if (response != null)
                    {
                        return new ResultMessage { StatusCode = TordaVan.Api.Data.Helpers.MessageStatus.Success, MessageBody = response };
                    }
                    else
                    {
                        return new ResultMessage { StatusCode = TordaVan.Api.Data.Helpers.MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                    }
                }
                catch (Exception e)
                {
                    // Any exception from opening, executing or mapping ends up here, including a
                    // cast failure in MapToList, and the caller receives only the exception
                    // message with a Fail status.
                    return new ResultMessage() { StatusCode = TordaVan.Api.Data.Helpers.MessageStatus.Fail, MessageBody = e.Message };
                }
            }
        }

        /// <summary>Maps to list.</summary>
        /// <param name="reader">The reader.</param>
        /// <returns>the <see cref="PurchaseOrderForPrintDto"/>.</returns>
        private PurchaseOrderForPrintDto MapToList(SqlDataReader reader)
        {
            // The direct casts unbox, so each column must hold exactly that CLR type. An int
            // column read with (decimal), or a bigint read with (int), throws
            // InvalidCastException, and so does DBNull in any directly cast column. Columns
            // wrapped in Convert.IsDBNull become null instead. String fields use ToString, which
            // turns DBNull into an empty string and formats any non-string column, such as
            // PurchaseDate or TaxableValue, with that type's own ToString. SrlNo is unboxed as
            // Int64, so that column must come back as a 64-bit integer.
            return new PurchaseOrderForPrintDto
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
                DestinationId = Convert.IsDBNull(reader["DestinationId"]) ? null : (int?)reader["DestinationId"],
                GstApplicable = (bool)reader["GstApplicable"],
                CgstPercentage = Convert.IsDBNull(reader["CgstPercentage"]) ? null : (decimal?)reader["CgstPercentage"],
                IgstPercentage = Convert.IsDBNull(reader["IgstPercentage"]) ? null : (decimal?)reader["IgstPercentage"],
                SgstPercentage = Convert.IsDBNull(reader["SgstPercentage"]) ? null : (decimal?)reader["SgstPercentage"],
                TotalOrderValue = Convert.IsDBNull(reader["TotalOrderValue"]) ? null : (decimal?)reader["TotalOrderValue"],
                CgstAmount = Convert.IsDBNull(reader["CgstAmount"]) ? null : (decimal?)reader["CgstAmount"],
                IgstAmount = Convert.IsDBNull(reader["IgstAmount"]) ? null : (decimal?)reader["IgstAmount"],
                SgstAmount = Convert.IsDBNull(reader["SgstAmount"]) ? null : (decimal?)reader["SgstAmount"],
                OrderClose = (bool)reader["OrderClose"],
                Destination = reader["Destination"].ToString(),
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
                DespatchToPartySiteName = reader["DespatchToPartySiteName"].ToString(),
                DespatchToAddress1 = reader["DespatchToAddress1"].ToString(),
                DespatchToAddress2 = reader["DespatchToAddress2"].ToString(),
                DespatchToPostOffice = reader["DespatchToPostOffice"].ToString(),
                DespatchToPoliceStation = reader["DespatchToPoliceStation"].ToString(),
                DespatchToDistrictName = reader["DespatchToDistrictName"].ToString(),
                DespatchToCityName = reader["DespatchToCityName"].ToString(),
                DespatchToAreaName = reader["DespatchToAreaName"].ToString(),
                DespatchToPincode = reader["DespatchToPincode"].ToString(),
                DespatchToGstiNumber = reader["DespatchToGstiNumber"].ToString(),
                SupplierName = reader["SupplierName"].ToString(),
                SupplierAddress1 = reader["SupplierAddress1"].ToString(),
                SupplierAddress2 = reader["SupplierAddress2"].ToString(),
                SupplierPostOffice = reader["SupplierPostOffice"].ToString(),
                SupplierPoliceStation = reader["SupplierPoliceStation"].ToString(),
                SupplierDistrictName = reader["SupplierDistrictName"].ToString(),
                SupplierCityName = reader["SupplierCityName"].ToString(),
                SupplierAreaName = reader["SupplierAreaName"].ToString(),
                SupplierPincode = reader["SupplierPincode"].ToString(),
                SupplierGstiNumber = reader["SupplierGstiNumber"].ToString(),
                SrlNo = (Int64)reader["SrlNo"],
                PurchaseDetailId = (int)reader["PurchaseDetailId"],
                ItemTypeId = (int)reader["ItemTypeId"],
                ConsumableId = Convert.IsDBNull(reader["ConsumableId"]) ? null : (int?)reader["ConsumableId"],
                MachineId = Convert.IsDBNull(reader["MachineId"]) ? null : (int?)reader["MachineId"],
                AccessoryId = Convert.IsDBNull(reader["AccessoryId"]) ? null : (int?)reader["AccessoryId"],
                SparePartsId = Convert.IsDBNull(reader["SparePartsId"]) ? null : (int?)reader["SparePartsId"],
                OrderedQuantity = (int)reader["OrderedQuantity"],
                UnitRate = (decimal)reader["UnitRate"],
                UnitId = (int)reader["UnitId"],
                TotalValue = (decimal)reader["TotalValue"],
                ReceivedQuantity = Convert.IsDBNull(reader["ReceivedQuantity"]) ? null : (int?)reader["ReceivedQuantity"],
                ItemId = (int)reader["ItemId"],
                UnitName = reader["UnitName"].ToString(),
                ItemTypeName = reader["ItemTypeName"].ToString(),
                DescriptionOfGoods = reader["DescriptionOfGoods"].ToString(),
                HsnCode = Convert.IsDBNull(reader["HsnCode"]) ? null : (int?)reader["HsnCode"],
                OrderValueInWords = reader["OrderValueInWords"].ToString(),
                TaxableValue = reader["TaxableValue"].ToString(),
                RoundOff = (decimal)reader["RoundOff"],
            };
        }
    }
}
