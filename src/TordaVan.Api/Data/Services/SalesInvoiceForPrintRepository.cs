/*
 * Runs a stored procedure for one sales invoice and turns each row it returns into a print DTO,
 * then wraps the list in a ResultMessage. GetAll owns the connection, command and reader for a
 * single call. It hands the reader, positioned on each row, to MapToList, which reads columns by
 * name and builds one object. The only state shared between calls is the connection string read at
 * construction. An exception raised while opening, executing, reading or mapping ends in a Fail
 * result carrying the exception message instead of reaching the caller.
 */
using System.Data;
using System.Data.SqlClient;
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;


namespace TordaVan.Api.Data.Services
{
    public class SalesInvoiceForPrintRepository : ISalesInvoiceForPrintRepository
    {
        /// <summary>
        /// Read once in the constructor. Each GetAll call opens its own connection from it, so the
        /// repository keeps no open connection between calls.
        /// </summary>
        private readonly string _connectionString;

        public SalesInvoiceForPrintRepository(IConfiguration configuration)
        {
            // Takes the "DefaultConnection" entry from the configuration's connection strings
            // section.
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        public async Task<ResultMessage> GetAll(int salesInvoiceId) 
        {
            // The nested using blocks dispose the reader, command and connection in reverse order.
            // They do so even when a result is returned from inside the try or catch.
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspSalesInvoiceForPrintReport", sql))
                {
                    // Marks the command text as a procedure name, so the id travels as a bound
                    // parameter rather than being pasted into SQL text.
                    cmd.CommandType = CommandType.StoredProcedure;
                    // The id is a variable, not a constant, so this picks the (string, object)
                    // constructor, which infers the SQL type from the boxed int.
                    cmd.Parameters.Add(new SqlParameter("@SalesInvoiceId",salesInvoiceId));
                
                    // Filled with one entry per row, in the order the procedure returns them. If
                    // any row throws during mapping, the list is dropped and only the Fail result
                    // is returned.
                    List<SalesInvoiceForPrintDto> response = new List<SalesInvoiceForPrintDto>();
                    try
                    {
                        // Opening inside the try means connection failures come back as Fail
                        // results rather than as thrown exceptions.
                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            // ReadAsync returns false once the rows run out. MapToList must only
                            // be called while the reader is positioned on a row, as it is inside
                            // this loop.
                            while (await reader.ReadAsync())
                            {
                                response.Add(this.MapToList(reader));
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
                        // Catches every exception type, so callers see only the message text; the
                        // exception type and stack trace are not passed on.
                        return new ResultMessage() { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }
        }


        /// <summary>
        /// Reads the reader's current row by column name, so the procedure must return every column
        /// named here under exactly these names, or the indexer throws. Direct casts unbox and need
        /// the exact CLR type. For example, SrlNo must arrive as a 64-bit value for the (long)
        /// cast; a 32-bit int holding 1 would still fail with InvalidCastException. GetAll catches
        /// that and turns it into Fail.
        /// </summary>
        private SalesInvoiceForPrintDto MapToList(SqlDataReader reader)
        {
            // Three patterns run through this initializer. Plain casts are for columns that must
            // never be NULL; a NULL there throws InvalidCastException. Convert.IsDBNull checks
            // guard the nullable numeric fields, so NULL becomes null instead of failing the cast.
            // ToString is for text fields: DBNull becomes an empty string rather than null, and
            // non-string columns such as SalesDate become their type's default text form. Every
            // row fills the invoice, supplier, consignee, buyer, item and total fields alike, so
            // invoice-level values are read again from each row.
            return new SalesInvoiceForPrintDto()
            {
                SalesInvoiceId = (int)reader["SalesInvoiceId"],
                SalesInvoiceNo = reader["SalesInvoiceNo"].ToString(),
                SalesDate = reader["SalesDate"].ToString(),
                SalesOrderId = (int)reader["SalesOrderId"],
                GstApplicable = (bool)reader["GstApplicable"],
                CgstPercentage = Convert.IsDBNull(reader["CgstPercentage"]) ? null : (decimal)reader["CgstPercentage"],
                IgstPercentage = Convert.IsDBNull(reader["IgstPercentage"]) ? null : (decimal)reader["IgstPercentage"],
                SgstPercentage = Convert.IsDBNull(reader["SgstPercentage"]) ? null : (decimal)reader["SgstPercentage"],
                TotalOrderValue = Convert.IsDBNull(reader["TotalOrderValue"]) ? null : (decimal)reader["TotalOrderValue"],
                CgstAmount = Convert.IsDBNull(reader["CgstAmount"]) ? null : (decimal)reader["CgstAmount"],
                IgstAmount = Convert.IsDBNull(reader["IgstAmount"]) ? null : (decimal)reader["IgstAmount"],
                SgstAmount = Convert.IsDBNull(reader["SgstAmount"]) ? null : (decimal)reader["SgstAmount"],
                TotalInvoiceAmount = Convert.IsDBNull(reader["TotalInvoiceAmount"]) ? null : (decimal)reader["TotalInvoiceAmount"],




        //Supplier Details //
        SupplierAddress1 = reader["SupplierAddress1"].ToString(),
                Supplier = reader["Supplier"].ToString(),
                SupplierAddress2 = reader["SupplierAddress2"].ToString(),
                SupplierPostOffice = reader["SupplierPostOffice"].ToString(),
                SupplierPoliceStation = reader["SupplierPoliceStation"].ToString(),
                SupplierDistrictName = reader["SupplierDistrictName"].ToString(),
                SupplierCityName = reader["SupplierCityName"].ToString(),
                SupplierAreaName = reader["SupplierAreaName"].ToString(),
                SupplierPincode = reader["SupplierPincode"].ToString(),
                SupplierGstiNumber = reader["SupplierGstiNumber"].ToString(),
                SupplierCinNumber = reader["SupplierCinNumber"].ToString(),
                SupplierContactNo1 = reader["SupplierContactNo1"].ToString(),
                SupplierEmailId1 = reader["SupplierEmailId1"].ToString(),
                SupplierPanNumber = reader["SupplierPanNumber"].ToString(),
                SupplierUdyogAadhaarNo = reader["SupplierUdyogAadhaarNo"].ToString(),
                SupplierStateName = reader["SupplierStateName"].ToString(),
                SupplierStateCode = reader["SupplierStateCode"].ToString(),

                //Consignee Details //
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



        //Buyer Details //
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

                //Item Details
                SrlNo = (long)reader["SrlNo"],
                SalesInvoiceDetailId = (int)reader["SalesInvoiceDetailId"],
                ItemTypeId = (int)reader["ItemTypeId"],
                ConsumableId = Convert.IsDBNull(reader["ConsumableId"]) ? null : (int)reader["ConsumableId"],
                MachineId = Convert.IsDBNull(reader["MachineId"]) ? null : (int)reader["MachineId"],
                AccessoryId = Convert.IsDBNull(reader["AccessoryId"]) ? null : (int)reader["AccessoryId"],
                SparePartsId = Convert.IsDBNull(reader["SparePartsId"]) ? null : (int)reader["SparePartsId"],
                OrderedQuantity = (int)reader["OrderedQuantity"],
                UnitRate = (decimal)reader["UnitRate"],
                UnitId = (int)reader["UnitId"],
                TotalValue = (decimal)reader["TotalValue"],
                ReceivedQuantity = Convert.IsDBNull(reader["ReceivedQuantity"]) ? null : (int)reader["ReceivedQuantity"],
                ItemId = (int)reader["ItemId"],
                UnitName = reader["UnitName"].ToString(),
                ItemTypeName = reader["ItemTypeName"].ToString(),
                DescriptionOfGoods = reader["DescriptionOfGoods"].ToString(),
                HsnCode = Convert.IsDBNull(reader["HsnCode"]) ? null : (int)reader["HsnCode"],


                OrderValueInWords = reader["OrderValueInWords"].ToString(),
                CustomerOrderNo = reader["CustomerOrderNo"].ToString(),
                CustomerOrderDate = (DateTime)reader["CustomerOrderDate"],
                PaymentModeAndTerms = reader["PaymentModeAndTerms"].ToString(),
                ReferenceOrQuotationNo = reader["ReferenceOrQuotationNo"].ToString(),
                DeliveryTerms = reader["DeliveryTerms"].ToString(),
                DespatchThrough = reader["DespatchThrough"].ToString(),
                DestinationName = reader["DestinationName"].ToString(),
                SupplierBankName = reader["SupplierBankName"].ToString(),
                SupplierAccountNo = reader["SupplierAccountNo"].ToString(),
                SupplierBankBranchName = reader["SupplierBankBranchName"].ToString(),
                SupplierBankIfsc = reader["SupplierBankIfsc"].ToString(),


                //Total Value
                GSTRate = Convert.IsDBNull(reader["GSTRate"]) ? null : (decimal)reader["GSTRate"],
                TotalTaxAmount = Convert.IsDBNull(reader["TotalTaxAmount"]) ? null : (decimal)reader["TotalTaxAmount"],
                TaxableValue = Convert.IsDBNull(reader["TaxableValue"]) ? null : (decimal)reader["TaxableValue"],
                TaxAmountInWords = reader["TaxAmountInWords"].ToString(),
                RoundOff = (decimal)reader["RoundOff"],


            };
        }
    }

}
