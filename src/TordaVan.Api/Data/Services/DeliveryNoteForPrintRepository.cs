/*
 * Runs a stored procedure for one delivery note and returns its rows as a list of flat print DTOs
 * inside a ResultMessage. GetAll opens a fresh connection per call, passes the note id as the only
 * parameter, and hands each row of the reader to MapToList, which copies columns by name into a
 * new DTO. Success carries the list, any exception becomes a Fail result carrying the exception
 * text, and the only state shared between calls is the connection string read at construction.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Data.Helpers;
using Microsoft.Extensions.Configuration;
using System.Data.SqlClient;
using System.Data;
using TordaVan.Api.DataTransferObjects;

namespace TordaVan.Api.Data.Services
{
    public class DeliveryNoteForPrintRepository : IDeliveryNoteForPrintRepository
    {
        /// <summary>
        /// Read once in the constructor, so a changed configuration value only takes effect for
        /// repository instances created afterwards.
        /// </summary>
        private readonly string _connectionString;

        public DeliveryNoteForPrintRepository(IConfiguration configuration)
        {
            // The value comes from the "DefaultConnection" entry of the ConnectionStrings section.
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// The result is never an exception: rows, an empty list, or an error message are all
        /// returned as a ResultMessage whose StatusCode tells them apart.
        /// </summary>
        public async Task<ResultMessage> GetAll(int deliveryNoteId)
        {
            // The using blocks dispose the command and the connection on every return path,
            // including the one out of the catch block.
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspDeliveryNoteForPrintReport", sql))
                {
                    // Without StoredProcedure the name would be sent as plain SQL text rather than
                    // as a procedure call.
                    cmd.CommandType = CommandType.StoredProcedure;

                    // The SQL type of the parameter is inferred from the boxed int value passed to
                    // this constructor.
                    cmd.Parameters.Add(new SqlParameter("@DeliveryNoteId", deliveryNoteId));

                    // Created before the try so it exists whatever happens; when the procedure
                    // returns zero rows it stays empty rather than null.
                    var response = new List<DeliveryNoteForPrintDto>();

                    try
                    {
                        // Opening inside the try means a connection failure is reported as a Fail
                        // result instead of escaping to the caller.
                        await sql.OpenAsync();

                        // The reader is disposed before the result is built, so every row has
                        // already been copied into DTOs by then.
                        using(SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                // MapToList reads the current row, so it must only run after
                                // ReadAsync has returned true.
                                response.Add(MapToList(reader));
                            }
                        }

                        // Because the list was created above, this test is true even for zero
                        // rows, and the caller then gets Success with an empty list.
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
                    catch(Exception ex)
                    {
                        // Exceptions from opening, executing, reading, or from a failed cast
                        // inside MapToList all end here, and only their message text reaches the
                        // caller.
                        return new ResultMessage()
                        {
                            StatusCode = MessageStatus.Fail,
                            MessageBody = ex.Message
                        };
                    }
                }
            }
        }

        /// <summary>
        /// Builds one DTO from the row the reader is currently on; it does not advance the reader.
        /// </summary>
        private DeliveryNoteForPrintDto MapToList(SqlDataReader reader)
        {
            // Columns are read by name, so a column missing from the procedure's output throws
            // IndexOutOfRangeException. Plain casts such as (int) or (decimal) unbox the value
            // directly and require the exact column type: SrlNo must arrive as a bigint because
            // unboxing a boxed int as long throws InvalidCastException, and a DBNull in any
            // directly cast column throws too. Columns guarded with Convert.IsDBNull become null
            // instead. Text columns use ToString, which turns DBNull into an empty string, and
            // turns any non-text value, such as a date, into its default text form. Each DTO
            // receives both header-level columns (company, consignee, buyer) and item-level
            // columns (SrlNo, DeliveryNoteDetailId, item ids, quantity, rate).
            var result = new DeliveryNoteForPrintDto
            {
                DeliveryNoteId = (int)reader["DeliveryNoteId"],
                CompanyId = (int)reader["CompanyId"],
                CompanySiteId = (int)reader["CompanySiteId"],
                ConsigneePartyId = (int)reader["ConsigneePartyId"],
                ConsigneeSiteId = (int)reader["ConsigneeSiteId"],
                ConsigneeWorkOrderId = Convert.IsDBNull(reader["ConsigneeWorkOrderId"]) ? null : (int?)reader["ConsigneeWorkOrderId"],
                ConsigneeRequisitionId = (int)reader["ConsigneeRequisitionId"],
                BuyerPartyId = (int)reader["BuyerPartyId"],
                BuyerSiteId = (int)reader["BuyerSiteId"],
                DeliveryNoteNo = reader["DeliveryNoteNo"].ToString(),
                DeliveryNoteDate = reader["DeliveryNoteDate"].ToString(),
                TermsOfPayment = reader["TermsOfPayment"].ToString(),
                SupplierRef = reader["SupplierRef"].ToString(),
                OtherRef = reader["OtherRef"].ToString(),
                BuyerOrderDate = reader["BuyerOrderDate"].ToString(),
                DespatchThrough = reader["DespatchThrough"].ToString(),
                DestinationId = (int)reader["DestinationId"],
                LRRRNo = reader["LRRRNo"].ToString(),
                MotorVehicleNo = reader["MotorVehicleNo"].ToString(),
                TermsOfDelivery = reader["TermsOfDelivery"].ToString(),
                TotalOrderValue = Convert.IsDBNull(reader["TotalOrderValue"]) ? null : (decimal?)reader["TotalOrderValue"],
                BuyerOrderNo = reader["BuyerOrderNo"].ToString(),

                CompanyName = reader["CompanyName"].ToString(),
                CompanyAddress1 = reader["CompanyAddress1"].ToString(),
                CompanyAddress2 = reader["CompanyAddress2"].ToString(),
                CompanyPostOffice = reader["CompanyPostOffice"].ToString(),
                CompanyPoliceStation = reader["CompanyPoliceStation"].ToString(),
                CompanyDistrictName = reader["CompanyDistrictName"].ToString(),
                CompanyCityName = reader["CompanyCityName"].ToString(),
                CompanyAreaName = reader["CompanyAreaName"].ToString(),
                CompanyPincode = reader["CompanyPincode"].ToString(),
                CompanyGstiNumber = reader["CompanyGstiNumber"].ToString(),

                ConsigneeSiteName = reader["ConsigneeSiteName"].ToString(),
                ConsigneeAddress1 = reader["ConsigneeAddress1"].ToString(),
                ConsigneeAddress2 = reader["ConsigneeAddress2"].ToString(),
                ConsigneePostOffice = reader["ConsigneePostOffice"].ToString(),
                ConsigneePoliceStation = reader["ConsigneePoliceStation"].ToString(),
                ConsigneeDistrictName = reader["ConsigneeDistrictName"].ToString(),
                ConsigneeCityName = reader["ConsigneeCityName"].ToString(),
                ConsigneeAreaName = reader["ConsigneeAreaName"].ToString(),
                ConsigneePincode = reader["ConsigneePincode"].ToString(),
                ConsigneeGstiNumber = reader["ConsigneeGstiNumber"].ToString(),

                BuyerName = reader["BuyerName"].ToString(),
                BuyerAddress1 = reader["BuyerAddress1"].ToString(),
                BuyerAddress2 = reader["BuyerAddress2"].ToString(),
                BuyerPostOffice = reader["BuyerPostOffice"].ToString(),
                BuyerPoliceStation = reader["BuyerPoliceStation"].ToString(),
                BuyerDistrictName = reader["BuyerDistrictName"].ToString(),
                BuyerCityName = reader["BuyerCityName"].ToString(),
                BuyerAreaName = reader["BuyerAreaName"].ToString(),
                BuyerPincode = reader["BuyerPincode"].ToString(),
                BuyerGstiNumber = reader["BuyerGstiNumber"].ToString(),

                SrlNo = (long)reader["SrlNo"],
                DeliveryNoteDetailId = (int)reader["DeliveryNoteDetailId"],
                ItemTypeId = (int)reader["ItemTypeId"],
                ConsumableId = Convert.IsDBNull(reader["ConsumableId"]) ? null : (int?)reader["ConsumableId"],
                MachineId = Convert.IsDBNull(reader["MachineId"]) ? null : (int?)reader["MachineId"],
                AccessoryId = Convert.IsDBNull(reader["AccessoryId"]) ? null : (int?)reader["AccessoryId"],
                SparePartsId = Convert.IsDBNull(reader["SparePartsId"]) ? null : (int?)reader["SparePartsId"],
                RequiredQuantity = (int)reader["RequiredQuantity"],
                UnitOfMeasurementId = (int)reader["UnitOfMeasurementId"],
                UnitRate = (decimal)reader["UnitRate"],
                TotalValue = Convert.IsDBNull(reader["TotalValue"]) ? null : (decimal?)reader["TotalValue"],
                UnitName = reader["UnitName"].ToString(),
                ItemId = (int)reader["ItemId"],
                DescriptionOfGoods = reader["DescriptionOfGoods"].ToString(),
                ItemTypeName = reader["ItemTypeName"].ToString(),
                HsnCode = Convert.IsDBNull(reader["HsnCode"]) ? null : (int?)reader["HsnCode"],

                CompanyCinNumber = reader["CompanyCinNumber"].ToString(),
                CompanyContactNo1 = reader["CompanyContactNo1"].ToString(),
                CompanyEmailId1 = reader["CompanyEmailId1"].ToString(),
                CompanyPanNumber = reader["CompanyPanNumber"].ToString(),
                CompanyUdyogAadhaarNo = reader["CompanyUdyogAadhaarNo"].ToString(),
                CompanyStateName = reader["CompanyStateName"].ToString(),
                CompanyStateCode = (int)reader["CompanyStateCode"],

                ConsigneeCinNumber = reader["ConsigneeCinNumber"].ToString(),
                ConsigneePanNumber = reader["ConsigneePanNumber"].ToString(),
                ConsigneeUdyogAadhaarNo = reader["ConsigneeUdyogAadhaarNo"].ToString(),
                ConsigneeContactNo1 = reader["ConsigneeContactNo1"].ToString(),
                ConsigneeEmailId1 = reader["ConsigneeEmailId1"].ToString(),
                ConsigneeStateName = reader["ConsigneeStateName"].ToString(),
                ConsigneeStateCode = (int)reader["ConsigneeStateCode"],
                               
                BuyerCinNumber = reader["BuyerCinNumber"].ToString(),
                BuyerContactNo1 = reader["BuyerContactNo1"].ToString(),
                BuyerEmailId1 = reader["BuyerEmailId1"].ToString(),
                BuyerPanNumber = reader["BuyerPanNumber"].ToString(),
                BuyerUdyogAadhaarNo = reader["BuyerUdyogAadhaarNo"].ToString(),
                BuyerStateName = reader["BuyerStateName"].ToString(),
                BuyerStateCode = (int)reader["BuyerStateCode"],

                OrderValueInWords = reader["OrderValueInWords"].ToString(),
                DestinationName = reader["DestinationName"].ToString()
            };
            return result;
        }
    }
}
