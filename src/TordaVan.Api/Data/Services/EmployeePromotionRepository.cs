/*
 * Reads and writes employee promotion records through SQL Server stored procedures, and turns each
 * outcome into a ResultMessage instead of throwing. Each public method opens its own connection
 * from the connection string captured at construction, runs one procedure and disposes the
 * connection and command when its using blocks end. The two read methods call the same select
 * procedure with different parameters and use separate mappers. A list row carries display names
 * and a date already in text form, while a detail row carries the nullable date and PartyId. The
 * write methods decide success from the affected-row count that ExecuteNonQueryAsync returns.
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
    /// The only state is the connection string, so calls share nothing else and each one works on
    /// its own connection.
    /// </summary>
    public class EmployeePromotionRepository : IEmployeePromotionRepository
    {
        #region "Private variables"
        private readonly string _connectionString;
        #endregion

        #region "Constructors"
        public EmployeePromotionRepository(IConfiguration configuration)
        {
            // Reads the ConnectionStrings:DefaultConnection entry once, and every method builds a
            // fresh SqlConnection from this value.
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }
        #endregion
        #region "Method to display all employee promotion"
        /// <summary>
        /// To Get All employee promotion
        /// </summary>
        public async Task<ResultMessage> GetAll(int companyId)
        {
            using (SqlConnection sql = new(_connectionString))
            using (SqlCommand cmd = new("udspEmployeePromotionSelect", sql))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                // Only @CompanyId is sent here, while GetEmployeePromotionDetails calls the same
                // procedure with @PromotionId alone. MapToList reads columns by name, so each
                // returned row must include every column it lists.
                cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));

                List<EmployeePromotionDto> response = new();

                try
                {
                    // Opening inside the try means a bad connection string or an unreachable
                    // server ends in the catch as a Fail result.
                    await sql.OpenAsync();

                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            // Each row becomes one DTO. A DBNull in any int column makes the cast
                            // in MapToList throw InvalidCastException, and the catch then turns
                            // the whole call into Fail.
                            response.Add(MapToList(reader));
                        }
                    }

                    // The list is created before the try and is non-null here, so zero rows still
                    // return Success with an empty list.
                    return response != null
                        ? new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response }
                        : new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                }
                catch (Exception ex)
                {
                    // Only the exception message is returned, and its type and stack trace are
                    // dropped.
                    return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                }
            }
        }

        /// <summary>
        /// Maps the reader's current row to the list DTO. Int columns are cast directly, and text
        /// columns go through ToString, so a DBNull text value becomes an empty string rather than
        /// null. The date arrives as text in PromotionDateString and is not parsed here.
        /// </summary>
        private EmployeePromotionDto MapToList(SqlDataReader reader)
        {
            EmployeePromotionDto objEmployeePromotion = new()
            {
                PromotionId = (int)reader["PromotionId"],
                CompanyId = (int)reader["CompanyId"],
                SiteId = (int)reader["SiteId"],
                WorkOrderId = (int)reader["WorkOrderId"],
                EmployeeId = (int)reader["EmployeeId"],
                OldDesignationId = (int)reader["OldDesignationId"],
                NewDesignationId = (int)reader["NewDesignationId"],
                PromotionDateString = reader["PromotionDateString"].ToString(),
                Remarks = reader["Remarks"].ToString(),
                CompanyName = reader["CompanyName"].ToString(),
                SiteName = reader["SiteName"].ToString(),
                WorkOrderNo = reader["WorkOrderNo"].ToString(),
                EmployeeName = reader["EmployeeName"].ToString(),
                OldDesignationName = reader["OldDesignationName"].ToString(),
                NewDesignationName = reader["NewDesignationName"].ToString(),
                PartyName = reader["PartyName"].ToString()
            };
            return objEmployeePromotion;
        }
        #endregion

        #region "Method to display Single employee promotion"
        /// <summary>
        /// To Get Single employee promotion
        /// </summary>
        public async Task<ResultMessage> GetEmployeePromotionDetails(int promotionId)
        {
            using (SqlConnection sql = new(_connectionString))
            using (SqlCommand cmd = new("udspEmployeePromotionSelect", sql))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                // Same select procedure as GetAll, but keyed by @PromotionId instead of
                // @CompanyId.
                cmd.Parameters.Add(new SqlParameter("@PromotionId", promotionId));

                // Starting from a new model means that when no row matches, the result is Success
                // carrying a default model with zero ids and a null date, not NoRecordFound.
                EmployeePromotionModel response = new();

                try
                {
                    await sql.OpenAsync();

                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            // Each row overwrites response, so with several rows the last one read
                            // wins. For example, rows for ids 7 then 9 leave the model for 9.
                            response = MapToDetail(reader);
                        }
                    }

                    return response != null
                        ? new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response }
                        : new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                }
                catch (Exception ex)
                {
                    return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                }
            }
        }

        /// <summary>
        /// Maps a row into the editable model. PromotionDate stays null when the column is DBNull
        /// and is otherwise unboxed as DateTime. PartyId is cast directly, so a DBNull there throws
        /// and the caller returns Fail. Unlike MapToList, it reads no display names.
        /// </summary>
        private EmployeePromotionModel MapToDetail(SqlDataReader reader)
        {
            EmployeePromotionModel objEmployeePromotion = new()
            {
                PromotionId = (int)reader["PromotionId"],
                CompanyId = (int)reader["CompanyId"],
                SiteId = (int)reader["SiteId"],
                WorkOrderId = (int)reader["WorkOrderId"],
                EmployeeId = (int)reader["EmployeeId"],
                OldDesignationId = (int)reader["OldDesignationId"],
                NewDesignationId = (int)reader["NewDesignationId"],
                PromotionDate = !Convert.IsDBNull(reader["PromotionDate"]) ? (DateTime?)reader["PromotionDate"] : null,
                Remarks = reader["Remarks"].ToString(),
                PartyId = (int)reader["PartyId"]
            };
            return objEmployeePromotion;
        }
        #endregion

        #region "Method to insert employee promotion"
        /// <summary>
        /// To Insert employee promotion
        /// </summary>
        public async Task<ResultMessage> InsertEmployeePromotion(EmployeePromotionModel objEmployeePromotion)
        {
            using (SqlConnection sql = new(_connectionString))
            using (SqlCommand cmd = new("udspEmployeePromotionInsert", sql))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                // Insert sends the editable fields plus @UserId but no @PromotionId.
                // UpdateEmployeePromotion sends the same list with @PromotionId added first.
                cmd.Parameters.Add(new SqlParameter("@CompanyId", objEmployeePromotion.CompanyId));
                cmd.Parameters.Add(new SqlParameter("@SiteId", objEmployeePromotion.SiteId));
                cmd.Parameters.Add(new SqlParameter("@WorkOrderId", objEmployeePromotion.WorkOrderId));
                cmd.Parameters.Add(new SqlParameter("@EmployeeId", objEmployeePromotion.EmployeeId));
                cmd.Parameters.Add(new SqlParameter("@OldDesignationId", objEmployeePromotion.OldDesignationId));
                cmd.Parameters.Add(new SqlParameter("@NewDesignationId", objEmployeePromotion.NewDesignationId));
                cmd.Parameters.Add(new SqlParameter("@PromotionDate", objEmployeePromotion.PromotionDate));
                cmd.Parameters.Add(new SqlParameter("@Remarks", objEmployeePromotion.Remarks));
                cmd.Parameters.Add(new SqlParameter("@UserId", objEmployeePromotion.UserId));

                try
                {
                    await sql.OpenAsync();
                    // ExecuteNonQueryAsync returns -1 when the procedure reports no row counts, as
                    // under SET NOCOUNT ON. The check below treats only a negative value as
                    // Success, so a reported count such as 1 yields NoRecordFound.
                    int result = await cmd.ExecuteNonQueryAsync();
                    return result < 0
                        ? new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = result }
                        : new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                }
                catch (Exception ex)
                {
                    // Any exception here, not only a key violation, is reported as DuplicateRecord
                    // with its message. Callers therefore cannot tell a duplicate from a
                    // connection failure by status alone.
                    return new ResultMessage { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
                }
            }
        }
        #endregion

        #region "Method to Update employee promotion"
        /// <summary>
        /// To Update employee promotion
        /// </summary>
        public async Task<ResultMessage> UpdateEmployeePromotion(EmployeePromotionModel objEmployeePromotion)
        {
            using (SqlConnection sql = new(_connectionString))
            using (SqlCommand cmd = new("udspEmployeePromotionUpdate", sql))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                // @PromotionId selects the record to change, and the remaining parameters mirror
                // InsertEmployeePromotion.
                cmd.Parameters.Add(new SqlParameter("@PromotionId", objEmployeePromotion.PromotionId));
                cmd.Parameters.Add(new SqlParameter("@CompanyId", objEmployeePromotion.CompanyId));
                cmd.Parameters.Add(new SqlParameter("@SiteId", objEmployeePromotion.SiteId));
                cmd.Parameters.Add(new SqlParameter("@WorkOrderId", objEmployeePromotion.WorkOrderId));
                cmd.Parameters.Add(new SqlParameter("@EmployeeId", objEmployeePromotion.EmployeeId));
                cmd.Parameters.Add(new SqlParameter("@OldDesignationId", objEmployeePromotion.OldDesignationId));
                cmd.Parameters.Add(new SqlParameter("@NewDesignationId", objEmployeePromotion.NewDesignationId));
                cmd.Parameters.Add(new SqlParameter("@PromotionDate", objEmployeePromotion.PromotionDate));
                cmd.Parameters.Add(new SqlParameter("@Remarks", objEmployeePromotion.Remarks));
                cmd.Parameters.Add(new SqlParameter("@UserId", objEmployeePromotion.UserId));

                try
                {
                    await sql.OpenAsync();
                    int result = await cmd.ExecuteNonQueryAsync();
                    // Same rule as insert: a negative count is Success, and MessageBody holds that
                    // count, e.g. -1.
                    return result < 0
                        ? new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = result }
                        : new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                }
                catch (Exception ex)
                {
                    // As in insert, any failure is labelled DuplicateRecord rather than Fail.
                    return new ResultMessage { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
                }
            }
        }
        #endregion

        #region "Method to Delete employee promotion"
        /// <summary>
        /// To Delete employee promotion
        /// </summary>
        public async Task<ResultMessage> DeleteEmployeePromotion(int promotionId)
        {
            using (SqlConnection sql = new(_connectionString))
            using (SqlCommand cmd = new("udspEmployeePromotionDelete", sql))
            {
                cmd.CommandType = CommandType.StoredProcedure;
                // Only the id is sent, so the procedure alone decides which rows the delete
                // touches.
                cmd.Parameters.Add(new SqlParameter("@PromotionId", promotionId));

                try
                {
                    await sql.OpenAsync();
                    int result = await cmd.ExecuteNonQueryAsync();
                    // A delete that reports 1 affected row lands on NoRecordFound, and only a
                    // negative result counts as Success.
                    return result < 0
                        ? new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = result }
                        : new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                }
                catch (Exception ex)
                {
                    // Unlike insert and update, failures here are reported as Fail with the
                    // exception message.
                    return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                }
            }
        }
        #endregion
    }
}
