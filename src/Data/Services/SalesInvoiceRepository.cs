/*
 * Reads and writes sales invoice records through SQL Server stored procedures and turns outcomes
 * into ResultMessage values instead of throwing. The connection string read in the constructor is
 * the only shared state, and each public method opens and disposes its own connection, so calls
 * need no set order. The two reads share one select procedure: GetAll filters by company and maps
 * rows through MapToList into DTOs, while GetSalesInvoiceDetails filters by invoice id and maps
 * through MapToDetail into a model. Insert, update and delete send model fields as named
 * parameters. Insert judges success by the returned new id, while update and delete use the
 * affected-row count.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using Microsoft.Extensions.Configuration;

namespace TordaVan.Api.Data.Services
{
    public class SalesInvoiceRepository : ISalesInvoiceRepository
    {
        /// <summary>
        /// Filled once from the ConnectionStrings:DefaultConnection setting. If that setting is
        /// absent, GetConnectionString returns null, and the problem surfaces only when a method
        /// opens a connection inside its try block.
        /// </summary>
        private readonly string _connectionString;
        public SalesInvoiceRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// Adds each row the select procedure yields for the company, mapped through MapToList, to
        /// the body of the result, which is a List&lt;SalesInvoiceDto&gt;.
        /// </summary>
        public async Task<ResultMessage> GetAll(int companyId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspSalesInvoiceSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // Only @CompanyId is sent here; GetSalesInvoiceDetails calls the same
                    // procedure with @SalesInvoiceId alone.
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));
                    var response = new List<SalesInvoiceDto>();
                    try
                    {
                        await sql.OpenAsync();
                        using (var reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                response.Add(MapToList(reader));
                            }
                        }
                        
                        // The list is created before the try, so a company with no invoices still
                        // gets Success with an empty list as its body.
                        if (response != null)
                        {
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response };
                        }
                        else
                        {
                            return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors from opening, executing or mapping come back as Fail carrying
                        // only the exception message. That includes an InvalidCastException raised
                        // by MapToList on a DBNull, and any rows already read are dropped.
                        return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }
        }

        /// <summary>
        /// Reads the current row by column name. SalesDate and CustomerOrderNo go through ToString,
        /// so a DBNull becomes an empty string, and a date value is formatted in the current
        /// culture. The int, bool and decimal columns are cast directly and throw on DBNull. Only
        /// TotalInvoiceAmount is checked and mapped to null.
        /// </summary>
        private SalesInvoiceDto MapToList(SqlDataReader reader)
        {
           return new SalesInvoiceDto()
            {
                SalesInvoiceId = (int)reader["SalesInvoiceId"],
                SalesInvoiceNo = reader["SalesInvoiceNo"].ToString(),
                SalesDate = reader["SalesDate"].ToString(),
                SalesOrderId = (int)reader["SalesOrderId"],
                GstApplicable = (bool)reader["GstApplicable"],
                CgstPercentage = (decimal)reader["CgstPercentage"],
                IgstPercentage = (decimal)reader["IgstPercentage"],
                SgstPercentage = (decimal)reader["SgstPercentage"],
                TotalOrderValue = (decimal)reader["TotalOrderValue"],
                CgstAmount = (decimal)reader["CgstAmount"],
                IgstAmount = (decimal)reader["IgstAmount"],
                SgstAmount = (decimal)reader["SgstAmount"],
                TotalInvoiceAmount = !Convert.IsDBNull(reader["TotalInvoiceAmount"]) ? (decimal?)reader["TotalInvoiceAmount"] : null,
                CustomerOrderNo = reader["CustomerOrderNo"].ToString(),
            };
           
        }

         /// <summary>
         /// Zero rows give NoRecordFound. If several rows come back, each one overwrites response,
         /// so the last row read is returned.
         /// </summary>
         public async Task<ResultMessage> GetSalesInvoiceDetails(int salesInvoiceId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspSalesInvoiceSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // The lookup key is the only parameter; @CompanyId is not sent on this call.
                    cmd.Parameters.Add(new SqlParameter("@SalesInvoiceId", salesInvoiceId));
                   SalesInvoiceModel response = null;
                    try
                    {
                        await sql.OpenAsync();
                        using (var reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                response = MapToDetail(reader);
                            }
                        }
                        
                        if (response != null)
                        {
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = response };
                        }
                        else
                        {
                            return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception ex)
                    {
                        return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }
        }

        /// <summary>
        /// Unlike MapToList, this reads SalesInvoiceDate as a DateTime and skips CustomerOrderNo. A
        /// result set without a SalesInvoiceDate column makes the indexer throw
        /// IndexOutOfRangeException, which the caller reports as Fail.
        /// </summary>
        private SalesInvoiceModel MapToDetail(SqlDataReader reader)
        {
           return new SalesInvoiceModel()
            {
                SalesInvoiceId = (int)reader["SalesInvoiceId"],
                SalesInvoiceNo = reader["SalesInvoiceNo"].ToString(),
                SalesInvoiceDate = (DateTime)reader["SalesInvoiceDate"],
                SalesOrderId = (int)reader["SalesOrderId"],
                GstApplicable = (bool)reader["GstApplicable"],
                CgstPercentage = (decimal)reader["CgstPercentage"],
                IgstPercentage = (decimal)reader["IgstPercentage"],
                SgstPercentage = (decimal)reader["SgstPercentage"],
                TotalOrderValue = (decimal)reader["TotalOrderValue"],
                CgstAmount = (decimal)reader["CgstAmount"],
                IgstAmount = (decimal)reader["IgstAmount"],
                SgstAmount = (decimal)reader["SgstAmount"],
                TotalInvoiceAmount = !Convert.IsDBNull(reader["TotalInvoiceAmount"]) ? (decimal?)reader["TotalInvoiceAmount"] : null
            };
           
        }
        /// <summary>
        /// Sends every model field except SalesInvoiceId and TotalInvoiceAmount, then treats the
        /// scalar returned by the procedure as the id of the new invoice.
        /// </summary>
        public async Task<ResultMessage> InsertSalesInvoice(SalesInvoiceModel objSalesInvoice)
        {
            int result = 0;
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspSalesInvoiceInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // A null SalesInvoiceNo leaves the parameter value as C# null, which ADO.NET
                    // omits rather than sending SQL NULL. The call then fails unless the procedure
                    // gives the parameter a default, and that failure lands in the catch below.
                    cmd.Parameters.Add(new SqlParameter("@SalesInvoiceNo", objSalesInvoice.SalesInvoiceNo));
                    cmd.Parameters.Add(new SqlParameter("@SalesInvoiceDate", objSalesInvoice.SalesInvoiceDate));
                    cmd.Parameters.Add(new SqlParameter("@SalesOrderId", objSalesInvoice.SalesOrderId));
                    cmd.Parameters.Add(new SqlParameter("@GstApplicable", objSalesInvoice.GstApplicable));
                    cmd.Parameters.Add(new SqlParameter("@CgstPercentage", objSalesInvoice.CgstPercentage));
                    cmd.Parameters.Add(new SqlParameter("@IgstPercentage", objSalesInvoice.IgstPercentage));
                    cmd.Parameters.Add(new SqlParameter("@SgstPercentage", objSalesInvoice.SgstPercentage));
                    cmd.Parameters.Add(new SqlParameter("@TotalOrderValue", objSalesInvoice.TotalOrderValue));
                    cmd.Parameters.Add(new SqlParameter("@CgstAmount", objSalesInvoice.CgstAmount));
                    cmd.Parameters.Add(new SqlParameter("@IgstAmount", objSalesInvoice.IgstAmount));
                    cmd.Parameters.Add(new SqlParameter("@SgstAmount", objSalesInvoice.SgstAmount));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objSalesInvoice.UserId));
                    try
                    {
                        await sql.OpenAsync();
                        // ExecuteScalarAsync yields the first column of the first row, or null
                        // when the procedure returns no rows.
                        var lastId = await cmd.ExecuteScalarAsync();
                        // Going through ToString lets any numeric type convert; for example, a
                        // decimal 12 prints "12" and becomes the int 12. A null scalar throws
                        // NullReferenceException and a DBNull prints "" and throws
                        // FormatException; both end in the catch.
                        result = Convert.ToInt32(lastId.ToString());
                        // Only a positive id counts as created. An id of 0 or below returns
                        // NoRecordFound.
                        if (result > 0)
                        {
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = result };
                        }
                        else
                        {
                            return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception ex)
                    {
                        // Every exception in this try is labelled DuplicateRecord with its
                        // message, whether it came from opening the connection, from the procedure
                        // or from the conversion above.
                        return new ResultMessage { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
                    }
                }
            }
        }

        public async Task<ResultMessage> UpdateSalesInvoice(SalesInvoiceModel objSalesInvoice)
        {
            int result = 0;
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspSalesInvoiceUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                     cmd.Parameters.Add(new SqlParameter("@SalesInvoiceId", objSalesInvoice.SalesInvoiceId));
                    cmd.Parameters.Add(new SqlParameter("@SalesInvoiceNo", objSalesInvoice.SalesInvoiceNo));
                    cmd.Parameters.Add(new SqlParameter("@SalesInvoiceDate", objSalesInvoice.SalesInvoiceDate));
                    cmd.Parameters.Add(new SqlParameter("@SalesOrderId", objSalesInvoice.SalesOrderId));
                    cmd.Parameters.Add(new SqlParameter("@GstApplicable", objSalesInvoice.GstApplicable));
                    cmd.Parameters.Add(new SqlParameter("@CgstPercentage", objSalesInvoice.CgstPercentage));
                    cmd.Parameters.Add(new SqlParameter("@IgstPercentage", objSalesInvoice.IgstPercentage));
                    cmd.Parameters.Add(new SqlParameter("@SgstPercentage", objSalesInvoice.SgstPercentage));
                    cmd.Parameters.Add(new SqlParameter("@TotalOrderValue", objSalesInvoice.TotalOrderValue));
                    cmd.Parameters.Add(new SqlParameter("@CgstAmount", objSalesInvoice.CgstAmount));
                    cmd.Parameters.Add(new SqlParameter("@IgstAmount", objSalesInvoice.IgstAmount));
                    cmd.Parameters.Add(new SqlParameter("@SgstAmount", objSalesInvoice.SgstAmount));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objSalesInvoice.UserId));
                    try
                    {
                        await sql.OpenAsync();
                        // ExecuteNonQueryAsync returns the number of affected rows, or -1 when no
                        // row count is reported back.
                        result = await cmd.ExecuteNonQueryAsync();
                        // Success is returned only for a negative count; for example, -1 gives
                        // Success with body -1, while 0 or 1 gives NoRecordFound.
                        if (result < 0)
                        {
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = result };
                        }
                        else
                        {
                            return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception ex)
                    {
                        // As in InsertSalesInvoice, any failure here, including a lost connection,
                        // is reported as DuplicateRecord.
                        return new ResultMessage { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same count rule as UpdateSalesInvoice: a negative result is Success and 0 or
        /// more is NoRecordFound. Exceptions here come back as Fail rather than DuplicateRecord.
        /// </summary>
        public async Task<ResultMessage> DeleteSalesInvoice(int salesInvoiceId)
        {
            int result = 0;
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspSalesInvoiceDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                     cmd.Parameters.Add(new SqlParameter("@SalesInvoiceId", salesInvoiceId));
                    try
                    {
                        await sql.OpenAsync();
                        result = await cmd.ExecuteNonQueryAsync();
                        // For example, -1 returns Success with -1 as the body, and a reported
                        // count of 1 returns NoRecordFound.
                        if (result < 0)
                        {
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = result };
                        }
                        else
                        {
                            return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception ex)
                    {
                        // The exception message is the whole body; the exception itself and its
                        // stack trace are not kept.
                        return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }
        }
}
}
