/*
 * Manages equipment handed over at customer sites through SQL Server stored procedures, opening
 * one new connection per call from the DefaultConnection string. Each public method wraps its work
 * in try/catch and returns a ResultMessage instead of throwing, carrying data or a count in
 * MessageBody on success and the exception text on failure. Reads go through three private
 * mappers: MapToList builds list DTOs with names and preformatted date strings, MapToDetail builds
 * one model with nullable DateTime values, and MapToDetails keeps only id and name. Writes cover
 * insert, a general update, delete, and a separate update for the return fields.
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
    public class CustomerEquipmentRepository : ICustomerEquipmentRepository
    {
        /// <summary>
        /// Set once in the constructor and null if DefaultConnection is absent; the ! at each use
        /// suppresses the compiler warning without checking the value.
        /// </summary>
        private readonly string? _connectionString;

        public CustomerEquipmentRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }
        /// <summary>
        /// Lists equipment for one company. Because the list is created before the query runs, an
        /// empty result set still returns Success with an empty list.
        /// </summary>
        public async Task<ResultMessage> GetAll(int companyId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString!))
            {
                using (SqlCommand cmd = new SqlCommand("udspCustomerEquipmentSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));
                    List<CustomerEquipmentDto> response = new List<CustomerEquipmentDto>();
                    try
                    {
                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                // Each row is mapped as soon as it is read, because the reader
                                // only moves forward and cannot revisit earlier rows.
                                response.Add(MapToList(reader));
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
                        // Connection, procedure and mapping errors are all turned into Fail here;
                        // the using blocks still dispose the command and connection on this path.
                        return new ResultMessage { StatusCode = MessageStatus.Fail, MessageBody = ex.Message };
                    }
                }
            }
        }
        /// <summary>
        /// Mapping for list rows. The four ids are cast directly and throw InvalidCastException on
        /// NULL, which GetAll reports as Fail. Text and date-string columns use ToString, so a NULL
        /// becomes an empty string, and the ! never masks an actual null.
        /// </summary>
        private CustomerEquipmentDto MapToList(SqlDataReader reader)
        {
            CustomerEquipmentDto bjCustomerEquipment = new CustomerEquipmentDto();
            bjCustomerEquipment.EquipmentId = (int)reader["EquipmentId"];
            bjCustomerEquipment.CompanyId = (int)reader["CompanyId"];
            bjCustomerEquipment.CustomerId = (int)reader["CustomerId"];
            bjCustomerEquipment.SiteId = (int)reader["SiteId"];
            bjCustomerEquipment.EquipmentName = reader["EquipmentName"].ToString()!;
            bjCustomerEquipment.HandoverTo = reader["HandoverTo"].ToString()!;
            bjCustomerEquipment.HandoverFrom = reader["HandoverFrom"].ToString()!;
            bjCustomerEquipment.HandoverDateString = reader["HandoverDateString"].ToString()!;
            bjCustomerEquipment.ReturnedDateString = reader["ReturnedDateString"].ToString()!;
            bjCustomerEquipment.ReturnedTo = reader["ReturnedTo"].ToString()!;
            bjCustomerEquipment.ReturnedBy = reader["ReturnedBy"].ToString()!;
            bjCustomerEquipment.CompanyName = reader["CompanyName"].ToString()!;
            bjCustomerEquipment.CustomerName = reader["CustomerName"].ToString()!;
            bjCustomerEquipment.SiteName = reader["SiteName"].ToString()!;
            return bjCustomerEquipment;
        }
        public async Task<ResultMessage> GetCustomerEquipmentDetails(int equipmentId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString!))
            {
                using (SqlCommand cmd = new SqlCommand("udspCustomerEquipmentSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@EquipmentId", equipmentId));
                    // Starts as null so that an empty result set can be told apart from a found
                    // record.
                    CustomerEquipmentModel response = null;
                    try
                    {
                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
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
        /// Detail mapping keeps HandoverDate and ReturnedDate as nullable DateTime values and
        /// checks DBNull first, so a NULL date maps to null instead of throwing. The company,
        /// customer and site names and the date strings read by MapToList are not read here.
        /// </summary>
        private CustomerEquipmentModel MapToDetail(SqlDataReader reader)
        {
            CustomerEquipmentModel objCustomerEquipment = new CustomerEquipmentModel();
            objCustomerEquipment.EquipmentId = (int)reader["EquipmentId"];
            objCustomerEquipment.CompanyId = (int)reader["CompanyId"];
            objCustomerEquipment.CustomerId = (int)reader["CustomerId"];
            objCustomerEquipment.SiteId = (int)reader["SiteId"];
            objCustomerEquipment.EquipmentName = reader["EquipmentName"].ToString()!;
            objCustomerEquipment.HandoverTo = reader["HandoverTo"].ToString()!;
            objCustomerEquipment.HandoverFrom = reader["HandoverFrom"].ToString()!;
            objCustomerEquipment.HandoverDate = Convert.IsDBNull(reader["HandoverDate"]) ? null : (DateTime?)reader["HandoverDate"];
            objCustomerEquipment.ReturnedDate = Convert.IsDBNull(reader["ReturnedDate"]) ? null : (DateTime?)reader["ReturnedDate"];
            objCustomerEquipment.ReturnedTo = reader["ReturnedTo"].ToString()!;
            objCustomerEquipment.ReturnedBy = reader["ReturnedBy"].ToString()!;
            return objCustomerEquipment;
        }
        /// <summary>
        /// Adds a handover record, sending the company, customer and site ids, the equipment name,
        /// the handover fields and the acting user. The return fields are filled in later by
        /// UpdateCustomerEquipmentReturn.
        /// </summary>
        public async Task<ResultMessage> InsertCustomerEquipment(CustomerEquipmentModel objCustomerEquipment)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString!))
            {
                using (SqlCommand cmd = new SqlCommand("udspCustomerEquipmentInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", objCustomerEquipment.CompanyId));
                    cmd.Parameters.Add(new SqlParameter("@CustomerId", objCustomerEquipment.CustomerId));
                    cmd.Parameters.Add(new SqlParameter("@SiteId", objCustomerEquipment.SiteId));
                    cmd.Parameters.Add(new SqlParameter("@EquipmentName", objCustomerEquipment.EquipmentName));
                    cmd.Parameters.Add(new SqlParameter("@HandoverTo", objCustomerEquipment.HandoverTo));
                    cmd.Parameters.Add(new SqlParameter("@HandoverFrom", objCustomerEquipment.HandoverFrom));
                    cmd.Parameters.Add(new SqlParameter("@HandoverDate", objCustomerEquipment.HandoverDate));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objCustomerEquipment.UserId));
                    try
                    {
                        await sql.OpenAsync();
                        // ExecuteNonQueryAsync returns -1 when the procedure reports no row count,
                        // for example under SET NOCOUNT ON. Only a negative result counts as
                        // Success here; a reported count of zero or more, such as 1 for one
                        // inserted row, comes back as NoRecordFound.
                        int cmdResult = await cmd.ExecuteNonQueryAsync();
                        if (cmdResult < 0)
                        {
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = cmdResult };
                        }
                        else
                        {
                            return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception ex)
                    {
                        // Every exception, whether a constraint violation, a timeout or a
                        // connection failure, is reported as DuplicateRecord along with its
                        // message.
                        return new ResultMessage { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
                    }
                }
            }
        }
        /// <summary>
        /// Rewrites the handover fields of the record matched by EquipmentId, using the same
        /// parameters as the insert plus that id. The return fields are not sent.
        /// </summary>
        public async Task<ResultMessage> UpdateCustomerEquipment(CustomerEquipmentModel objCustomerEquipment)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString!))
            {
                using (SqlCommand cmd = new SqlCommand("udspCustomerEquipmentUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@EquipmentId", objCustomerEquipment.EquipmentId));
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", objCustomerEquipment.CompanyId));
                    cmd.Parameters.Add(new SqlParameter("@CustomerId", objCustomerEquipment.CustomerId));
                    cmd.Parameters.Add(new SqlParameter("@SiteId", objCustomerEquipment.SiteId));
                    cmd.Parameters.Add(new SqlParameter("@EquipmentName", objCustomerEquipment.EquipmentName));
                    cmd.Parameters.Add(new SqlParameter("@HandoverTo", objCustomerEquipment.HandoverTo));
                    cmd.Parameters.Add(new SqlParameter("@HandoverFrom", objCustomerEquipment.HandoverFrom));
                    cmd.Parameters.Add(new SqlParameter("@HandoverDate", objCustomerEquipment.HandoverDate));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objCustomerEquipment.UserId));
                    try
                    {
                        await sql.OpenAsync();
                        // Uses the same status rule as the insert: -1 means Success, while for
                        // example 1 affected row gives NoRecordFound.
                        int cmdResult = await cmd.ExecuteNonQueryAsync();
                        if (cmdResult < 0)
                        {
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = cmdResult };
                        }
                        else
                        {
                            return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception ex)
                    {
                        // As in the insert, any failure is labelled DuplicateRecord.
                        return new ResultMessage { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
                    }
                }
            }
        }
        /// <summary>
        /// Removes one record by id. Unlike the insert, update and return methods, an exception
        /// here is reported as Fail rather than DuplicateRecord.
        /// </summary>
        public async Task<ResultMessage> DeleteCustomerEquipment(int equipmentId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString!))
            {
                using (SqlCommand cmd = new SqlCommand("udspCustomerEquipmentDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@EquipmentId", equipmentId));
                    try
                    {
                        await sql.OpenAsync();
                        // A negative count such as -1 means Success; a count of 0 or more means
                        // NoRecordFound.
                        int cmdResult = await cmd.ExecuteNonQueryAsync();
                        if (cmdResult < 0)
                        {
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = cmdResult };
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
        /// Records the return of equipment by sending only EquipmentId and the three return fields,
        /// so any handover values on the passed model are ignored. The status mapping and the
        /// DuplicateRecord catch follow InsertCustomerEquipment.
        /// </summary>
        public async Task<ResultMessage> UpdateCustomerEquipmentReturn(CustomerEquipmentModel objCustomerEquipment)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString!))
            {
                using (SqlCommand cmd = new SqlCommand("udspCustomerEquipmentReturnUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@EquipmentId", objCustomerEquipment.EquipmentId));
                    cmd.Parameters.Add(new SqlParameter("@ReturnedDate", objCustomerEquipment.ReturnedDate));
                    cmd.Parameters.Add(new SqlParameter("@ReturnedTo", objCustomerEquipment.ReturnedTo));
                    cmd.Parameters.Add(new SqlParameter("@ReturnedBy", objCustomerEquipment.ReturnedBy));
                    try
                    {
                        await sql.OpenAsync();
                        int cmdResult = await cmd.ExecuteNonQueryAsync();
                        if (cmdResult < 0)
                        {
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = cmdResult };
                        }
                        else
                        {
                            return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound };
                        }
                    }
                    catch (Exception ex)
                    {
                        return new ResultMessage { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
                    }
                }
            }
        }
        /// <summary>
        /// Builds a per-site selection list. Each row is reduced to id and name by MapToDetails,
        /// and a site with no rows still returns Success with an empty list.
        /// </summary>
        public async Task<ResultMessage> GetCustomerEquipmentDdlDetails(int SiteId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString!))
            {
                using (SqlCommand cmd = new SqlCommand("udspCustomerEquimentDdlSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@SiteId", SiteId));
                    List<CustomerEquipmentModel> response = new List<CustomerEquipmentModel>();
                    try
                    {
                        await sql.OpenAsync();
                        using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                        {
                            while (await reader.ReadAsync())
                            {
                                response.Add(MapToDetails(reader));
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
        /// Reads only EquipmentId and EquipmentName, so every other property of the returned model
        /// keeps its default value, and the selection procedure needs to return only these two
        /// columns.
        /// </summary>
        private CustomerEquipmentModel MapToDetails(SqlDataReader reader)
        {
            CustomerEquipmentModel objCustomerEquipment = new CustomerEquipmentModel();
            objCustomerEquipment.EquipmentId = (int)reader["EquipmentId"];
            objCustomerEquipment.EquipmentName = reader["EquipmentName"].ToString()!;
            return objCustomerEquipment;
        }
    }
}
