/*
 * Reads, inserts and updates material issue detail rows through SQL Server stored procedures, and
 * turns each outcome into a ResultMessage rather than letting an exception escape. The constructor
 * reads the connection string once, and every method then builds its own connection and command
 * from it, binds parameters, runs one procedure and disposes both on exit. Reads walk a
 * SqlDataReader row by row into one of two mappers: MapToList builds the display DTO with names
 * and item amount, and MapToDetail builds the editable model with the four optional item ids.
 * Writes send absent values as DBNull and judge success from the affected-row count.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace TordaVan.Api.Data.Services
{
    public class MaterialIssueDetailRepository : IMaterialIssueDetailRepository
    {
        #region Fetch Records

        /// <summary>
        /// Set from the DefaultConnection entry at construction and only read afterwards. Every
        /// method builds a fresh SqlConnection from it, so no connection is shared between calls.
        /// </summary>
        private readonly string _connectionString;

        public MaterialIssueDetailRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        public async Task<ResultMessage> GetAll(int issueId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            using (SqlCommand cmd = new SqlCommand("udspMaterialIssueDetailSelect", sql))
            {
                // Without StoredProcedure the name would be sent as plain command text rather than
                // as a procedure call with named parameters.
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@IssueId", issueId));

                var response = new List<MaterialIssueDetailDto>();

                try
                {
                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            response.Add(MapToList(reader));
                        }
                    }

                    // The list is created before the try and is never reassigned, so this check
                    // always sees a non-null list. With no rows, an empty list goes back as the
                    // message body.
                    if (response != null)
                        return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response };
                    else
                        return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                }
                catch (Exception ex)
                {
                    // Fail also covers a failed OpenAsync, because the open call sits inside the
                    // try.
                    return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                }
            }
        }

        /// <summary>
        /// Maps the current row to the list DTO, which carries ItemTypeName, ItemName, UnitName and
        /// ItemAmount next to the ids. Only RequiredQuantity, UnitOfMeasurementId and UnitRate are
        /// checked for DBNull. The other numeric columns are cast directly, so a NULL in any of
        /// them throws InvalidCastException, which GetAll's catch turns into Fail. The name columns
        /// go through ToString without a check.
        /// </summary>
        private MaterialIssueDetailDto MapToList(SqlDataReader reader)
        {
            return new MaterialIssueDetailDto
            {
                IssueDetailId = (int)reader["IssueDetailId"],
                IssueId = (int)reader["IssueId"],
                ItemTypeId = (int)reader["ItemTypeId"],
                RequiredQuantity = reader["RequiredQuantity"] != DBNull.Value ? (int?)reader["RequiredQuantity"] : null,
                UnitOfMeasurementId = reader["UnitOfMeasurementId"] != DBNull.Value ? (int?)reader["UnitOfMeasurementId"] : null,
                UnitRate = reader["UnitRate"] != DBNull.Value ? (decimal?)reader["UnitRate"] : null,
                Amount = (decimal)reader["Amount"],
                IndividualIssuedQuantity = (int)reader["IndividualIssuedQuantity"],
                ItemId = (int)reader["ItemId"],
                ItemTypeName = reader["ItemTypeName"].ToString(),
                ItemName = reader["ItemName"].ToString(),
                UnitName = reader["UnitName"].ToString(),
                ItemAmount = (decimal)reader["ItemAmount"]
            };
        }

        public async Task<ResultMessage> GetMaterialIssueDetailDetails(int issueDetailId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            using (SqlCommand cmd = new SqlCommand("udspMaterialIssueDetailSelect", sql))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@IssueDetailId", issueDetailId));

                MaterialIssueDetailModel response = null;

                try
                {
                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        // Each row read overwrites response, so if the procedure returns several
                        // rows the last one is kept. With no rows, response stays null and the
                        // method returns NoRecordFound.
                        while (await reader.ReadAsync())
                        {
                            response = MapToDetail(reader);
                        }
                    }

                    if (response != null)
                        return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response };
                    else
                        return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                }
                catch (Exception ex)
                {
                    return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                }
            }
        }

        /// <summary>
        /// Builds the editable model, which holds ConsumableId, MachineId, AccessoryId and
        /// SparePartsId in place of the display names. Those four ids follow the same
        /// DBNull-to-null rule as RequiredQuantity, UnitOfMeasurementId and UnitRate. Amount,
        /// IndividualIssuedQuantity and the three required ids are cast directly.
        /// </summary>
        private MaterialIssueDetailModel MapToDetail(SqlDataReader reader)
        {
            return new MaterialIssueDetailModel
            {
                IssueDetailId = (int)reader["IssueDetailId"],
                IssueId = (int)reader["IssueId"],
                ItemTypeId = (int)reader["ItemTypeId"],
                ConsumableId = reader["ConsumableId"] != DBNull.Value ? (int?)reader["ConsumableId"] : null,
                MachineId = reader["MachineId"] != DBNull.Value ? (int?)reader["MachineId"] : null,
                AccessoryId = reader["AccessoryId"] != DBNull.Value ? (int?)reader["AccessoryId"] : null,
                SparePartsId = reader["SparePartsId"] != DBNull.Value ? (int?)reader["SparePartsId"] : null,
                RequiredQuantity = reader["RequiredQuantity"] != DBNull.Value ? (int?)reader["RequiredQuantity"] : null,
                UnitOfMeasurementId = reader["UnitOfMeasurementId"] != DBNull.Value ? (int?)reader["UnitOfMeasurementId"] : null,
                UnitRate = reader["UnitRate"] != DBNull.Value ? (decimal?)reader["UnitRate"] : null,
                Amount = (decimal)reader["Amount"],
                IndividualIssuedQuantity = (int)reader["IndividualIssuedQuantity"]
            };
        }

        #endregion

        #region Insert Record

        /// <summary>
        /// Inserts one detail line under objMaterialIssueDetail.IssueId. IssueDetailId is not sent,
        /// so the procedure must assign it.
        /// </summary>
        public async Task<ResultMessage> InsertMaterialIssueDetail(MaterialIssueDetailModel objMaterialIssueDetail)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            using (SqlCommand cmd = new SqlCommand("udspMaterialIssueDetailInsert", sql))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@IssueId", objMaterialIssueDetail.IssueId));
                cmd.Parameters.Add(new SqlParameter("@ItemTypeId", objMaterialIssueDetail.ItemTypeId));
                // Casting to object boxes a null int? to null, and ?? then swaps in DBNull.Value,
                // so the procedure receives SQL NULL. A parameter whose Value is plain null would
                // count as not supplied. The same pattern is used for each optional column below.
                cmd.Parameters.Add(new SqlParameter("@ConsumableId", (object)objMaterialIssueDetail.ConsumableId ?? DBNull.Value));
                cmd.Parameters.Add(new SqlParameter("@MachineId", (object)objMaterialIssueDetail.MachineId ?? DBNull.Value));
                cmd.Parameters.Add(new SqlParameter("@AccessoryId", (object)objMaterialIssueDetail.AccessoryId ?? DBNull.Value));
                cmd.Parameters.Add(new SqlParameter("@SparePartsId", (object)objMaterialIssueDetail.SparePartsId ?? DBNull.Value));
                cmd.Parameters.Add(new SqlParameter("@RequiredQuantity", (object)objMaterialIssueDetail.RequiredQuantity ?? DBNull.Value));
                cmd.Parameters.Add(new SqlParameter("@UnitOfMeasurementId", (object)objMaterialIssueDetail.UnitOfMeasurementId ?? DBNull.Value));
                cmd.Parameters.Add(new SqlParameter("@UnitRate", (object)objMaterialIssueDetail.UnitRate ?? DBNull.Value));
                // Amount and IndividualIssuedQuantity are sent as they stand, with no null
                // handling, in contrast to the optional columns above.
                cmd.Parameters.Add(new SqlParameter("@Amount", objMaterialIssueDetail.Amount));
                cmd.Parameters.Add(new SqlParameter("@IndividualIssuedQuantity", objMaterialIssueDetail.IndividualIssuedQuantity));

                try
                {
                    await sql.OpenAsync();
                    // ExecuteNonQueryAsync returns the number of rows affected, or -1 when the
                    // server reports no count.
                    int result = await cmd.ExecuteNonQueryAsync();

                    // Only a negative count counts as Success. For example, -1 gives Success with
                    // body -1, while 0 or 1 gives NoRecordFound.
                    if (result < 0)
                        return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = result };
                    else
                        return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                }
                catch (Exception ex)
                {
                    // Any exception, whether a constraint violation, a timeout or a failed open,
                    // is reported as DuplicateRecord carrying the exception message.
                    return new ResultMessage { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
                }
            }
        }

        #endregion
        #region Update Record

        /// <summary>
        /// Updates the line chosen by IssueDetailId. It sends the same parameters as the insert
        /// plus that id, with the same DBNull handling for optional values.
        /// </summary>
        public async Task<ResultMessage> UpdateMaterialIssueDetail(MaterialIssueDetailModel objMaterialIssueDetail)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            using (SqlCommand cmd = new SqlCommand("udspMaterialIssueDetailUpdate", sql))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add(new SqlParameter("@IssueDetailId", objMaterialIssueDetail.IssueDetailId));
                cmd.Parameters.Add(new SqlParameter("@IssueId", objMaterialIssueDetail.IssueId));
                cmd.Parameters.Add(new SqlParameter("@ItemTypeId", objMaterialIssueDetail.ItemTypeId));
                cmd.Parameters.Add(new SqlParameter("@ConsumableId", (object)objMaterialIssueDetail.ConsumableId ?? DBNull.Value));
                cmd.Parameters.Add(new SqlParameter("@MachineId", (object)objMaterialIssueDetail.MachineId ?? DBNull.Value));
                cmd.Parameters.Add(new SqlParameter("@AccessoryId", (object)objMaterialIssueDetail.AccessoryId ?? DBNull.Value));
                cmd.Parameters.Add(new SqlParameter("@SparePartsId", (object)objMaterialIssueDetail.SparePartsId ?? DBNull.Value));
                cmd.Parameters.Add(new SqlParameter("@RequiredQuantity", (object)objMaterialIssueDetail.RequiredQuantity ?? DBNull.Value));
                cmd.Parameters.Add(new SqlParameter("@UnitOfMeasurementId", (object)objMaterialIssueDetail.UnitOfMeasurementId ?? DBNull.Value));
                cmd.Parameters.Add(new SqlParameter("@UnitRate", (object)objMaterialIssueDetail.UnitRate ?? DBNull.Value));
                cmd.Parameters.Add(new SqlParameter("@Amount", objMaterialIssueDetail.Amount));
                cmd.Parameters.Add(new SqlParameter("@IndividualIssuedQuantity", objMaterialIssueDetail.IndividualIssuedQuantity));

                try
                {
                    await sql.OpenAsync();
                    int result = await cmd.ExecuteNonQueryAsync();

                    // Same rule as the insert: -1 means Success, and 0 or a positive count means
                    // NoRecordFound.
                    if (result < 0)
                        return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = result };
                    else
                        return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                }
                catch (Exception ex)
                {
                    // As with the insert, every exception is reported under DuplicateRecord
                    // whatever its cause.
                    return new ResultMessage { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
                }
            }
        }
        #endregion
    }
}
