/*
 * Stores and reads diesel-generator fuel-check site audits, split into two kinds of record. A
 * header holds site, work order, user, check-in and check-out times, three operator names and the
 * audit date; a detail row holds one statement with three shift values and remarks.
 * InsertDieselGeneratorFuelCheckSiteAudit writes a header and returns the scalar the procedure
 * yields as an int, while InsertDieselGeneratorFuelCheckDetailSiteAudit writes one detail row
 * identified by DieselGeneratorId. On the read side, header search rows carry DieselGeneratorId,
 * which is the key GetDieselGeneratorFuelCheckSiteAuditDetailsAsync takes to load the matching
 * detail rows. Each method opens its own connection from the "DefaultConnection" string and
 * disposes it when done.
 */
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
    public class DieselGeneratorFuelCheckSiteAuditRepository : IDieselGeneratorFuelCheckSiteAuditRepository
    {
        /// <summary>
        /// The only instance state, read once from configuration and used to open a fresh
        /// connection on each call.
        /// </summary>
        private readonly string _connectionString;

        public DieselGeneratorFuelCheckSiteAuditRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// All nine header fields are sent as parameters; no DieselGeneratorId is passed in, and
        /// the only value coming back is the procedure's scalar.
        /// </summary>
        public async Task<int> InsertDieselGeneratorFuelCheckSiteAudit(DieselGeneratorFuelCheckSiteAuditModel objDieselGeneratorFuelCheckSiteAudit)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspDieselGeneratorFuelCheckSiteAuditInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@SiteId", objDieselGeneratorFuelCheckSiteAudit.SiteId));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", objDieselGeneratorFuelCheckSiteAudit.WorkOrderId));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objDieselGeneratorFuelCheckSiteAudit.UserId));
                    // SqlParameter infers each SQL type from the runtime type of the value, so the
                    // DateTime fields go out as date-time parameters.
                    cmd.Parameters.Add(new SqlParameter("@Checkin", objDieselGeneratorFuelCheckSiteAudit.Checkin));
                    cmd.Parameters.Add(new SqlParameter("@Checkout", objDieselGeneratorFuelCheckSiteAudit.Checkout));
                    cmd.Parameters.Add(new SqlParameter("@Operator1Name", objDieselGeneratorFuelCheckSiteAudit.Operator1Name));
                    cmd.Parameters.Add(new SqlParameter("@Operator2Name", objDieselGeneratorFuelCheckSiteAudit.Operator2Name));
                    cmd.Parameters.Add(new SqlParameter("@Operator3Name", objDieselGeneratorFuelCheckSiteAudit.Operator3Name));
                    cmd.Parameters.Add(new SqlParameter("@AuditDate", objDieselGeneratorFuelCheckSiteAudit.AuditDate));

                    await sql.OpenAsync();
                    // ExecuteScalarAsync yields the first column of the first row the procedure
                    // returns, which this method treats as the new header id.
                    var result = await cmd.ExecuteScalarAsync();
                    // Converts through the value's string form: a scalar of 17 becomes "17" and
                    // then 17. If no row comes back, result is null and ToString throws
                    // NullReferenceException; a DBNull scalar gives an empty string, which
                    // Convert.ToInt32 rejects with FormatException.
                    int insertedId = Convert.ToInt32(result.ToString());
                    return insertedId;

                }
            }
        }

        /// <summary>
        /// Writes exactly one detail row; nothing is returned, and the row's own id is not read
        /// back.
        /// </summary>
        public async Task InsertDieselGeneratorFuelCheckDetailSiteAudit(DieselGeneratorFuelCheckDetailSiteAuditModel DieselGeneratorFuelCheckDetailSiteAudit)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspDieselGeneratorFuelCheckDetailSiteAuditInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // DieselGeneratorId is the only header-side key in this parameter list;
                    // StatementTextId identifies the statement within it.
                    cmd.Parameters.Add(new SqlParameter("@DieselGeneratorId", DieselGeneratorFuelCheckDetailSiteAudit.DieselGeneratorId));
                    cmd.Parameters.Add(new SqlParameter("@StatementTextId", DieselGeneratorFuelCheckDetailSiteAudit.StatementTextId));
                    cmd.Parameters.Add(new SqlParameter("@StatementText", DieselGeneratorFuelCheckDetailSiteAudit.StatementText));
                    cmd.Parameters.Add(new SqlParameter("@Shift1", DieselGeneratorFuelCheckDetailSiteAudit.Shift1));
                    cmd.Parameters.Add(new SqlParameter("@Shift2", DieselGeneratorFuelCheckDetailSiteAudit.Shift2));
                    cmd.Parameters.Add(new SqlParameter("@Shift3", DieselGeneratorFuelCheckDetailSiteAudit.Shift3));
                    cmd.Parameters.Add(new SqlParameter("@Remarks", DieselGeneratorFuelCheckDetailSiteAudit.Remarks));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();


                }
            }
        }

        /// <summary>
        /// Searches headers by site, user, work order and audit date; all four are always sent, so
        /// the procedure decides how zero or default values are treated.
        /// </summary>
        public async Task<List<DieselGeneratorFuelCheckSiteAuditModel>> DieselGeneratorFuelCheckSiteAuditDetailsAsync(DieselGeneratorFuelCheckSiteAuditGetModel DieselGeneratorFuelCheckSiteAuditGet)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspDieselGeneratorFuelCheckSiteAuditSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@SiteId", DieselGeneratorFuelCheckSiteAuditGet.SiteId));
                    cmd.Parameters.Add(new SqlParameter("@UserId", DieselGeneratorFuelCheckSiteAuditGet.UserId));
                    cmd.Parameters.Add(new SqlParameter("@workorderId", DieselGeneratorFuelCheckSiteAuditGet.WorkOrderId));
                    cmd.Parameters.Add(new SqlParameter("@AuditDate", DieselGeneratorFuelCheckSiteAuditGet.AuditDate));
                    cmd.CommandType = CommandType.StoredProcedure;
                    List<DieselGeneratorFuelCheckSiteAuditModel> response = new List<DieselGeneratorFuelCheckSiteAuditModel>();
                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            // Adds one model per matching header row, in procedure order; no match
                            // gives an empty list.
                            response.Add(MapToValue(reader));
                        }
                    }
                    return response;
                }
            }
        }

        /// <summary>
        /// Maps a header row, including DieselGeneratorId, the key for loading its detail rows.
        /// Both the raw DateTime columns and the preformatted *String columns are read, so display
        /// text comes from the database rather than from formatting here. The (int) and (DateTime)
        /// casts throw InvalidCastException if any of those columns is NULL.
        /// </summary>
        private DieselGeneratorFuelCheckSiteAuditModel MapToValue(SqlDataReader reader)
        {
            DieselGeneratorFuelCheckSiteAuditModel reply = new DieselGeneratorFuelCheckSiteAuditModel()
            {
                DieselGeneratorId = (int)reader["DieselGeneratorId"],
                UserId = (int)reader["UserId"],
                SiteId = (int)reader["SiteId"],
                WorkOrderId = (int)reader["WorkOrderId"],
                Checkin = (DateTime)reader["Checkin"],
                Checkout = (DateTime)reader["Checkout"],
                AuditDate = (DateTime)reader["AuditDate"],
                SiteName = reader["SiteName"].ToString(),
                UserName = reader["UserName"].ToString(),
                WorkOrderNo = reader["WorkOrderNo"].ToString(),
                Operator1Name = reader["Operator1Name"].ToString(),
                Operator2Name = reader["Operator2Name"].ToString(),
                Operator3Name = reader["Operator3Name"].ToString(),
                CheckinString = reader["CheckinString"].ToString(),
                CheckoutString = reader["CheckoutString"].ToString(),
                AuditDateString = reader["AuditDateString"].ToString(),
                PartyName = reader["PartyName"].ToString(),
                CompanyName = reader["CompanyName"].ToString(),
            };
            return reply;
        }

        /// <summary>
        /// Loads the detail rows for one header, keyed by a DieselGeneratorId such as one returned
        /// in the header search results.
        /// </summary>
        public async Task<List<DieselGeneratorFuelCheckDetailSiteAuditModel>> GetDieselGeneratorFuelCheckSiteAuditDetailsAsync(int DieselGeneratorId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspDieselGeneratorFuelCheckSiteAuditDetailSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@DieselGeneratorId", DieselGeneratorId));
                    cmd.CommandType = CommandType.StoredProcedure;
                    List<DieselGeneratorFuelCheckDetailSiteAuditModel> response = new List<DieselGeneratorFuelCheckDetailSiteAuditModel>();
                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            // Rows are appended in the order returned; an id with no details
                            // yields an empty list.
                            response.Add(MapToDetailValue(reader));
                        }
                    }
                    return response;
                }
            }
        }

        /// <summary>
        /// Reads DieselGeneratorDetailId, the row's own key, but leaves DieselGeneratorId at its
        /// default, so the returned models do not point back to their header. Shift values and
        /// remarks are read as text, with NULL becoming an empty string.
        /// </summary>
        private DieselGeneratorFuelCheckDetailSiteAuditModel MapToDetailValue(SqlDataReader reader)
        {
            DieselGeneratorFuelCheckDetailSiteAuditModel reply = new DieselGeneratorFuelCheckDetailSiteAuditModel()
            {
                DieselGeneratorDetailId = (int)reader["DieselGeneratorDetailId"],
                StatementTextId = (int)reader["StatementTextId"],
                StatementText = reader["StatementText"].ToString(),
                Shift1 = reader["Shift1"].ToString(),
                Shift2 = reader["Shift2"].ToString(),
                Shift3 = reader["Shift3"].ToString(),
                Remarks = reader["Remarks"].ToString(),


            };
            return reply;
        }          
    }
}
