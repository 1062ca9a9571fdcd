/*
 * Reads and writes customer feedback through SQL Server stored procedures, opening a fresh
 * connection for each call from one connection string read at construction. GetAll runs the select
 * procedure for one company and turns each row into a DTO through MapToValue.
 * InsertCustomerFeedback writes a feedback header and returns, as an int, the single value its
 * procedure yields. InsertCustomerFeedbackDetail writes one rating row linked to a header by
 * CustomerFeedbackId.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Threading.Tasks;
using TordaVan.Api.Data.Interfaces;
using Microsoft.Extensions.Configuration;


namespace TordaVan.Api.Data.Services
{
    public class CustomerFeedbackRepository : ICustomerFeedbackRepository
    {
        private readonly string _connectionString;

        public CustomerFeedbackRepository(IConfiguration configuration)
        {
            // Read once here; every method builds its own SqlConnection from it, so nothing
            // connection-related is shared between calls.
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        public async Task<List<CustomerFeedbackDto>> GetAll(int companyId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspCustomerFeedbackSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));

                    // A company with no feedback rows yields an empty list rather than null.
                    List<CustomerFeedbackDto> response = new List<CustomerFeedbackDto>();
                    // The connection is opened only after the command is fully set up, and the
                    // enclosing using blocks close it even if reading throws.
                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            response.Add(MapToValue(reader));
                        }
                    }
                    return response;
                }
            }
        }

        /// <summary>
        /// Column names must match the procedure's output exactly. The int and DateTime casts throw
        /// InvalidCastException on a DBNull value, while the ToString calls turn DBNull into an
        /// empty string.
        /// </summary>
        private CustomerFeedbackDto MapToValue(SqlDataReader reader)
        {
            return new CustomerFeedbackDto()
            {
                CustomerFeedbackId=(int)reader["CustomerFeedbackId"],
                PartyId=(int)reader["PartyId"],
                PartyName= reader["PartyName"].ToString(),
                SiteId= (int)reader["SiteId"],
                SiteName  = reader["SiteName"].ToString(),
                WorkOrderId  =(int)reader["WorkOrderId"],
                WorkOrderNo  = reader["WorkOrderNo"].ToString(),
                Remarks  = reader["Remarks"].ToString(),
                FeedbackDate  = (DateTime)reader["FeedbackDate"],
                FeedbackDateString  = reader["FeedbackDateString"].ToString(),
                CompanyName = reader["CompanyName"].ToString(),
            };
        }

        public async Task<int> InsertCustomerFeedback(CustomerFeedbackModel objCustomerFeedback)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspCustomerFeedbackInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@UserId", objCustomerFeedback.UserId));
                    cmd.Parameters.Add(new SqlParameter("@SiteId", objCustomerFeedback.SiteId));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", objCustomerFeedback.WorkOrderId));
                    cmd.Parameters.Add(new SqlParameter("@Remarks", objCustomerFeedback.Remarks));
                    cmd.Parameters.Add(new SqlParameter("@FeedbackDate", objCustomerFeedback.FeedbackDate));

                await sql.OpenAsync();
                    // ExecuteScalarAsync returns only the first column of the first row; any
                    // further columns or rows are ignored.
                    var x = await cmd.ExecuteScalarAsync();
                    // The value goes through its string form, so a numeric 42 becomes "42" and
                    // then 42; text that is not an integer makes Convert.ToInt32 throw
                    // FormatException.
                    var response = Convert.ToInt32(x.ToString());
                    return response;
                }
        }
    }

        public async Task InsertCustomerFeedbackDetail(CustomerFeedbackDetailModel objFeedbackDetail)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspCustomerFeedbackDetailInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CustomerFeedbackId", objFeedbackDetail.CustomerFeedbackId));
                    cmd.Parameters.Add(new SqlParameter("@FeedbackTypeId", objFeedbackDetail.FeedbackTypeId));
                    cmd.Parameters.Add(new SqlParameter("@Rating", objFeedbackDetail.Rating));
                   
                   
                    await sql.OpenAsync();
                    // The affected-row count is discarded, so callers get no signal of how many
                    // rows were written.
                    await cmd.ExecuteNonQueryAsync();

                }
            }
        }
    }
}
