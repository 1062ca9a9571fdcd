/*
 * Runs one stored procedure for a billing id and turns each returned row into a print-report
 * detail record. The connection string is read from configuration once, in the constructor. Each
 * GetAll call then opens its own connection, streams the rows through MapToList, and wraps either
 * the list or the exception text in a ResultMessage, so callers get a status code rather than an
 * exception.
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
    public class BillingDetailedForPrintRepository : IBillingDetailedForPrintRepository
    {
        /// <summary>
        /// Shared by every call; each GetAll builds and disposes a new SqlConnection from it
        /// instead of holding one open.
        /// </summary>
        private readonly string _connectionString;

        public BillingDetailedForPrintRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// Returns the mapped rows in the order the procedure yields them; a missing billing id
        /// gives an empty list inside a Success message, not an error.
        /// </summary>
        public async Task<ResultMessage> GetAll(int billingId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspBillingDetailsForPrintReport", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // The name must match the procedure's parameter exactly, or execution fails
                    // and the catch below turns it into a Fail result.
                    cmd.Parameters.Add(new SqlParameter("@BillingId", billingId));

                    List<BillingDetailedForPrintDto> response = new List<BillingDetailedForPrintDto>();
                    try
                    {
                        // Opening inside the try means connection and login errors also come back
                        // as a Fail message instead of propagating to the caller.
                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            // Each row is mapped while the reader is positioned on it; the reader
                            // is closed by its using block before the result is returned.
                            while (await reader.ReadAsync())
                            {
                                response.Add(MapToList(reader));
                            }
                        }
                        return response != null ? new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response } : new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                    }
                    catch (Exception ex)
                    {
                        // Only the exception text is passed back, so the stack trace and inner
                        // exceptions are lost to the caller.
                        return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }
        }

        #region Mapping

        /// <summary>
        /// Reads columns by name, so the procedure's result set must contain every column listed
        /// here. A missing column or a type mismatch throws, and GetAll's catch returns that as
        /// Fail. The plain int columns must never be NULL, because casting DBNull to int throws.
        /// The nullable numeric columns map NULL to null, so a NULL Amount stays null rather than
        /// 0.
        /// </summary>
        private BillingDetailedForPrintDto MapToList(SqlDataReader reader)
        {
            // The string columns use ToString, which also turns DBNull into an empty string, so
            // these DTO fields are not null when the column is NULL.
            BillingDetailedForPrintDto mapData = new BillingDetailedForPrintDto()
            {
                DetailedBillingId = (int)reader["DetailedBillingId"],
                BillingId = (int)reader["BillingId"],
                BillingDetailsId = (int)reader["BillingDetailsId"],
                BillingMonth = (int)reader["BillingMonth"],
                BillingYear = (int)reader["BillingYear"],
                EmployeeId = Convert.IsDBNull(reader["EmployeeId"]) ? null : (int?)reader["EmployeeId"],
                DesignationId = Convert.IsDBNull(reader["DesignationId"]) ? null : (int?)reader["DesignationId"],
                DaysCharged = Convert.IsDBNull(reader["DaysCharged"]) ? null : (decimal?)reader["DaysCharged"],
                RatePerDay = Convert.IsDBNull(reader["RatePerDay"]) ? null : (decimal?)reader["RatePerDay"],
                RatePerHrs = Convert.IsDBNull(reader["RatePerHrs"]) ? null : (decimal?)reader["RatePerHrs"],
                RatePerMonth = Convert.IsDBNull(reader["RatePerMonth"]) ? null : (decimal?)reader["RatePerMonth"],
                Amount = Convert.IsDBNull(reader["Amount"]) ? null : (decimal?)reader["Amount"],
                ServiceChargeAmount = Convert.IsDBNull(reader["ServiceChargeAmount"]) ? null : (decimal?)reader["ServiceChargeAmount"],
                OvertimeHours = Convert.IsDBNull(reader["OvertimeHours"]) ? null : (decimal?)reader["OvertimeHours"],
                OverTimeAmount = Convert.IsDBNull(reader["OverTimeAmount"]) ? null : (decimal?)reader["OverTimeAmount"],
                TotalAmount = Convert.IsDBNull(reader["TotalAmount"]) ? null : (decimal?)reader["TotalAmount"],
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
                WorkOrderNo = reader["WorkOrderNo"].ToString(),
                WorkOrderDate = reader["WorkOrderDate"].ToString(),
                BillMonth = reader["BillMonth"].ToString(),
                DesignationName = reader["DesignationName"].ToString()
            };
            return mapData;
        }

        #endregion
    }
}
