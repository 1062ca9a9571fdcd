/*
 * Reads and writes customer complaints through SQL Server stored procedures. Each call opens a
 * fresh connection from the DefaultConnection string captured at construction. GetAllAsync runs
 * the select procedure for one company and turns each row into a model through MapToValue. The
 * insert and update methods only send parameters and discard the affected-row count. No exceptions
 * are caught, so connection, procedure and cast failures all reach the caller.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using Microsoft.Extensions.Configuration;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Threading.Tasks;

namespace TordaVan.Api.Data.Services
{
    public class CustomerComplaintRepository : ICustomerComplaintRepository
    {
        /// <summary>
        /// Read once in the constructor and null when the configuration has no DefaultConnection
        /// entry; the ! at each use only silences the compiler warning and performs no check.
        /// </summary>
        private readonly string? _connectionString;

        public CustomerComplaintRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }
        /// <summary>
        /// Rows are returned in the order the procedure yields them, and an empty result set
        /// produces an empty list rather than null.
        /// </summary>
        public async Task<List<CustomerComplaintModel>> GetAllAsync(int companyId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString!))
            {
                using (SqlCommand cmd = new SqlCommand("udspCustomerComplaintSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));
                    List<CustomerComplaintModel> response = new List<CustomerComplaintModel>();

                    // The connection must be open before ExecuteReaderAsync runs; the reader is
                    // disposed before the return, and the connection when the outer using block
                    // exits.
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
        /// Column names must match the select procedure's output exactly, or the reader indexer
        /// throws IndexOutOfRangeException. ComplaintId and SiteId are cast directly, so a NULL
        /// there throws InvalidCastException; the four nullable columns are checked for DBNull
        /// first. String columns go through ToString, so a database NULL becomes an empty string.
        /// The two *DateString columns arrive already formatted from the database, alongside their
        /// DateTime counterparts.
        /// </summary>
        private CustomerComplaintModel MapToValue(SqlDataReader reader)
        {
            return new CustomerComplaintModel()
            {
                ComplaintId = (int)reader["ComplaintId"],
                SiteId = (int)reader["SiteId"],
                SiteName = reader["SiteName"]!.ToString(),
                WorkOrderId = Convert.IsDBNull(reader["WorkOrderId"]) ? null : (int?)reader["WorkOrderId"],
                WorkOrderNo = reader["WorkOrderNo"]!.ToString(),
                PartyName = reader["PartyName"]!.ToString(),
                Complainant = reader["Complainant"]!.ToString(),
                ComplainantDesignation = reader["ComplainantDesignation"]!.ToString(),
                ComplainDate = Convert.IsDBNull(reader["ComplainDate"]) ? null : (DateTime?)reader["ComplainDate"],
                Remarks = reader["Remarks"]!.ToString(),
                ComplaintAgainst = reader["ComplaintAgainst"]!.ToString(),
                ComplainResolved = Convert.IsDBNull(reader["ComplainResolved"]) ? null : (bool?)reader["ComplainResolved"],
                ComplainResolvedDate = Convert.IsDBNull(reader["ComplainResolvedDate"]) ? null : (DateTime?)reader["ComplainResolvedDate"],
                MeasuresTaken = reader["MeasuresTaken"]!.ToString(),
                ComplainDateString = reader["ComplainDateString"]!.ToString(),
                ComplainResolvedDateString = reader["ComplainResolvedDateString"]!.ToString(),
                CompanyName = reader["CompanyName"]!.ToString()
            };
        }
        /// <summary>
        /// Sends only the fields needed to open a complaint; the resolution fields are supplied
        /// later through UpdateCustomerComplaintAsync. The affected-row count is discarded, so a
        /// call that changes no row still completes normally.
        /// </summary>
        public async Task InsertCustomerComplaint(CustomerComplaintDto objCustomerComplaint)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString!))
            {
                using (SqlCommand cmd = new SqlCommand("udspCustomerComplaintInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@UserId", objCustomerComplaint.UserId));
                    cmd.Parameters.Add(new SqlParameter("@SiteId", objCustomerComplaint.SiteId));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", objCustomerComplaint.WorkOrderId));
                    cmd.Parameters.Add(new SqlParameter("@Complainant", objCustomerComplaint.Complainant));
                    cmd.Parameters.Add(new SqlParameter("@ComplainantDesignation", objCustomerComplaint.ComplainantDesignation));
                    cmd.Parameters.Add(new SqlParameter("@ComplainDate", objCustomerComplaint.ComplainDate));
                    cmd.Parameters.Add(new SqlParameter("@Remarks", objCustomerComplaint.Remarks));
                    cmd.Parameters.Add(new SqlParameter("@ComplaintAgainst", objCustomerComplaint.ComplaintAgainst));
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }
        /// <summary>
        /// Records the outcome of the complaint identified by ComplaintId, sending only the
        /// resolution flag, its date and the measures taken; none of the other complaint fields are
        /// passed.
        /// </summary>
        public async Task UpdateCustomerComplaintAsync(CustomerComplaintDto.CustomerComplaintUpdateDto objCustomerComplaint)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString!))
            {
                using (SqlCommand cmd = new SqlCommand("udspCustomerComplaintUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@ComplaintId", objCustomerComplaint.ComplaintId));
                    cmd.Parameters.Add(new SqlParameter("@ComplainResolved", objCustomerComplaint.ComplainResolved));
                    cmd.Parameters.Add(new SqlParameter("@ComplainResolvedDate", objCustomerComplaint.ComplainResolvedDate));
                    cmd.Parameters.Add(new SqlParameter("@MeasuresTaken", objCustomerComplaint.MeasuresTaken));
                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }
    }
}
