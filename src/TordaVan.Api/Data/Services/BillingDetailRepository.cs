/*
 * Reads and writes billing detail rows through SQL Server stored procedures and wraps each outcome
 * in a ResultMessage with a status code and a body. Each public method builds its own connection
 * from the one stored connection string, runs a single procedure with its parameters, and disposes
 * connection and command through using blocks. The read methods pass each row to a private mapper
 * that builds either a DTO or a model, and the write methods rely on the count returned by the
 * non-query call. Exceptions raised while opening the connection or running the procedure are
 * caught, and their message becomes the body. No state besides the connection string is shared, so
 * the methods can be called in any order.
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
    public class BillingDetailRepository : IBillingDetailRepository
    {
        /// <summary>
        /// Set once in the constructor and only read afterwards. Every call opens a fresh
        /// SqlConnection from it, and ADO.NET pools the physical connections by this string.
        /// </summary>
        private readonly string _connectionString;

        public BillingDetailRepository(IConfiguration configuration)
        {
            // Reads the ConnectionStrings:DefaultConnection entry from configuration.
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// Returns every detail row of one billing as BillingDetailDto items, including the
        /// ServiceTypeName column, in the order the procedure returns them.
        /// </summary>
        public async Task<ResultMessage> GetAll(int billingId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspBillingDetailSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // Only @BillingId is sent here. GetBillingDetailDetails calls the same
                    // procedure with @BillingDetailsId instead.
                    cmd.Parameters.Add(new SqlParameter("@BillingId", billingId));

                    // Created before the try block and starts empty. A billing with no detail rows
                    // leaves it empty.
                    List<BillingDetailDto> response = new List<BillingDetailDto>();
                    try
                    {
                        // Opening inside the try means a bad connection string or an unreachable
                        // server yields a Fail result instead of an exception.
                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            // Each ReadAsync moves to the next row, and the mapper reads the
                            // current row, so every row becomes exactly one list item.
                            while (await reader.ReadAsync())
                            {
                                response.Add(MapToList(reader));
                            }
                        }
                        return response != null ? new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response } : new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                    }
                    catch (Exception ex)
                    {
                        // The caller gets only the exception text as the body, not the exception
                        // itself or its stack trace.
                        return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }
        }

        #region Mapping

        /// <summary>
        /// Reads the current row by column name. The int casts need non-null integer columns, and a
        /// NULL there throws InvalidCastException, which GetAll turns into Fail. Each decimal
        /// column is checked for DBNull first because casting DBNull to decimal? throws. For
        /// example, NULL CgstAmount maps to null and 18.00 maps to 18.00m. The text columns use
        /// ToString, so a NULL becomes an empty string.
        /// </summary>
        private BillingDetailDto MapToList(SqlDataReader reader)
        {
            BillingDetailDto mapData = new BillingDetailDto()
            {
                BillingDetailsId = (int)reader["BillingDetailsId"],
                BillingId = (int)reader["BillingId"],
                ServiceTypeId = (int)reader["ServiceTypeId"],
                ParticularDetail = reader["ParticularDetail"].ToString(),
                ParticularAmount = Convert.IsDBNull(reader["ParticularAmount"]) ? null : (decimal?)reader["ParticularAmount"],
                CgstAmount = Convert.IsDBNull(reader["CgstAmount"]) ? null : (decimal?)reader["CgstAmount"],
                SgstAmount = Convert.IsDBNull(reader["SgstAmount"]) ? null : (decimal?)reader["SgstAmount"],
                IgstAmount = Convert.IsDBNull(reader["IgstAmount"]) ? null : (decimal?)reader["IgstAmount"],
                RoundOff = Convert.IsDBNull(reader["RoundOff"]) ? null : (decimal?)reader["RoundOff"],
                TotalAmount = Convert.IsDBNull(reader["TotalAmount"]) ? null : (decimal?)reader["TotalAmount"],
                ServiceTypeName = reader["ServiceTypeName"].ToString(),
            };
            return mapData;
        }

        #endregion

        #region GetBillingDetailDetails
        /// <summary>
        /// Looks up one detail row by its id using the same select procedure as GetAll.
        /// </summary>
        public async Task<ResultMessage> GetBillingDetailDetails(int billingDetailsId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspBillingDetailSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@BillingDetailsId", billingDetailsId));

                    // Stays null when the reader returns no rows, which produces the NoRecordFound
                    // result.
                    BillingDetailModel response = null;
                    try
                    {
                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            // Each row read overwrites response, so if the procedure returns
                            // several rows, the last one is returned.
                            while (await reader.ReadAsync())
                            {
                                response = MapToDetail(reader);
                            }
                        }
                        return response != null ? new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response } : new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                    }
                    catch (Exception ex)
                    {
                        return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }
        }

        /// <summary>
        /// Same column handling as MapToList, but it fills the model type and does not read
        /// ServiceTypeName.
        /// </summary>
        private BillingDetailModel MapToDetail(SqlDataReader reader)
        {
            BillingDetailModel mapData = new BillingDetailModel()
            {
                BillingDetailsId = (int)reader["BillingDetailsId"],
                BillingId = (int)reader["BillingId"],
                ServiceTypeId = (int)reader["ServiceTypeId"],
                ParticularDetail = reader["ParticularDetail"].ToString(),
                ParticularAmount = Convert.IsDBNull(reader["ParticularAmount"]) ? null : (decimal?)reader["ParticularAmount"],
                CgstAmount = Convert.IsDBNull(reader["CgstAmount"]) ? null : (decimal?)reader["CgstAmount"],
                SgstAmount = Convert.IsDBNull(reader["SgstAmount"]) ? null : (decimal?)reader["SgstAmount"],
                IgstAmount = Convert.IsDBNull(reader["IgstAmount"]) ? null : (decimal?)reader["IgstAmount"],
                RoundOff = Convert.IsDBNull(reader["RoundOff"]) ? null : (decimal?)reader["RoundOff"],
                TotalAmount = Convert.IsDBNull(reader["TotalAmount"]) ? null : (decimal?)reader["TotalAmount"]
            };
            return mapData;
        }
        #endregion

        #region InsertBillingDetail
        /// <summary>
        /// Sends only the billing id, service type and particular text. The amount and tax fields
        /// on the model are not passed to the procedure.
        /// </summary>
        public async Task<ResultMessage> InsertBillingDetail(BillingDetailModel objBillingDetail)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspBillingDetailInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@BillingId", objBillingDetail.BillingId));
                    cmd.Parameters.Add(new SqlParameter("@ServiceTypeId", objBillingDetail.ServiceTypeId));
                    cmd.Parameters.Add(new SqlParameter("@ParticularDetail", objBillingDetail.ParticularDetail));

                    try
                    {
                        await sql.OpenAsync();
                        // ExecuteNonQueryAsync returns the number of affected rows, or -1 when the
                        // procedure runs with SET NOCOUNT ON or affects no countable rows.
                        int result = await cmd.ExecuteNonQueryAsync();
                        return result < 0 ? new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = result } : new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                    }
                    catch (Exception ex)
                    {
                        return new ResultMessage { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
                    }
                }
            }
        }
        #endregion

        #region UpdateBillingDetail
        public async Task<ResultMessage> UpdateBillingDetail(BillingDetailModel objBillingDetail)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspBillingDetailInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@BillingDetailsId", objBillingDetail.BillingDetailsId));
                    cmd.Parameters.Add(new SqlParameter("@BillingId", objBillingDetail.BillingId));
                    cmd.Parameters.Add(new SqlParameter("@ServiceTypeId", objBillingDetail.ServiceTypeId));
                    cmd.Parameters.Add(new SqlParameter("@ParticularDetail", objBillingDetail.ParticularDetail));

                    try
                    {
                        await sql.OpenAsync();
                        // The row count is read the same way as in InsertBillingDetail.
                        int result = await cmd.ExecuteNonQueryAsync();
                        return result < 0 ? new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = result } : new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                    }
                    catch (Exception ex)
                    {
                        return new ResultMessage { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
                    }
                }
            }
        }
        #endregion

        #region DeleteBillingDetail
        /// <summary>
        /// Removes one detail row by id. Unlike insert and update, a failure here is reported as
        /// Fail with the exception message.
        /// </summary>
        public async Task<ResultMessage> DeleteBillingDetail(int billingDetailsId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspBillingDetailDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@BillingDetailsId", billingDetailsId));

                    try
                    {
                        await sql.OpenAsync();
                        // The count follows the same -1 rule as in InsertBillingDetail, so the
                        // status depends on how the delete procedure sets NOCOUNT.
                        int result = await cmd.ExecuteNonQueryAsync();
                        return result < 0 ? new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = result } : new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                    }
                    catch (Exception ex)
                    {
                        return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }
        }
        #endregion
    }
}
