/*
 * Stores and reads fire-fighting system site audits as a header row plus per-statement detail
 * rows. Each method runs one stored procedure on a fresh connection built from
 * "DefaultConnection". The header insert returns an int taken from the procedure's scalar result.
 * Header rows read back carry a FireFightingSystemId, and the int overload of
 * GetFireFightingSystemSiteAuditDetailsAsync filters detail rows by that same key. Detail inserts
 * also take a FireFightingSystemId. Two private mappers turn reader rows into header and detail
 * models.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using System.Data.SqlClient;
using System.Data;

namespace TordaVan.Api.Data.Services
{
    public class FireFightingSystemSiteAuditRepository : IFireFightingSystemSiteAuditRepository
    {
        private readonly string _connectionString;
        public FireFightingSystemSiteAuditRepository(IConfiguration configuration)
        {
            // Read once per instance; a missing key leaves null, which only fails when a
            // connection is opened.
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// The dates and ids are passed through unchanged as parameters.
        /// </summary>
        public async Task<int> InsertFireFightingSystemSiteAudit(FireFightingSystemSiteAuditModel objFireFightingSystemSiteAudit)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspFireFightingSystemSiteAuditInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@SiteId", objFireFightingSystemSiteAudit.SiteId));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", objFireFightingSystemSiteAudit.WorkOrderId));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objFireFightingSystemSiteAudit.UserId));
                    cmd.Parameters.Add(new SqlParameter("@Checkin", objFireFightingSystemSiteAudit.Checkin));
                    cmd.Parameters.Add(new SqlParameter("@Checkout", objFireFightingSystemSiteAudit.Checkout));
                    cmd.Parameters.Add(new SqlParameter("@AuditDate", objFireFightingSystemSiteAudit.AuditDate));

                    await sql.OpenAsync();
                    // ExecuteScalarAsync yields the first column of the first row the procedure
                    // selects. The procedure therefore has to select a value that converts to an
                    // int, or the next line throws. For example, an int scalar of 42 becomes the
                    // text "42" and then the result 42.
                    var returnValue = await cmd.ExecuteScalarAsync();    
                    var result = Convert.ToInt32(returnValue.ToString());
                    return result;
                }
            }
        }
        /// <summary>
        /// Writes a single statement result per call, so an audit with several statements needs one
        /// call for each. Each call opens its own connection and commits on its own.
        /// </summary>
        public async Task InsertFireFightingSystemDetailSiteAudit(FireFightingSystemDetailSiteAuditModel objFireFightingSystemDetailSiteAudit)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspFireFightingSystemDetailSiteAuditInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@FireFightingSystemId", objFireFightingSystemDetailSiteAudit.FireFightingSystemId));
                    cmd.Parameters.Add(new SqlParameter("@StatementTextId", objFireFightingSystemDetailSiteAudit.StatementTextId));
                    cmd.Parameters.Add(new SqlParameter("@StatementText", objFireFightingSystemDetailSiteAudit.StatementText));
                    cmd.Parameters.Add(new SqlParameter("@status", objFireFightingSystemDetailSiteAudit.status));
                    cmd.Parameters.Add(new SqlParameter("@Observation", objFireFightingSystemDetailSiteAudit.Observation));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        /// <summary>
        /// Overload that returns header rows filtered by site, user, work order and audit date. The
        /// four values are passed as given; any further handling of them is left to the procedure.
        /// An empty result gives an empty list.
        /// </summary>
        public async Task<List<FireFightingSystemSiteAuditModel>> GetFireFightingSystemSiteAuditDetailsAsync(FireFightingSystemDetailSiteAuditGetModel FireFightingSystemDetailSiteAuditGet)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspFireFightingSystemSiteAuditSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@SiteId", FireFightingSystemDetailSiteAuditGet.SiteId));
                    cmd.Parameters.Add(new SqlParameter("@UserId", FireFightingSystemDetailSiteAuditGet.UserId));
                    cmd.Parameters.Add(new SqlParameter("@workorderId", FireFightingSystemDetailSiteAuditGet.WorkOrderId));
                    cmd.Parameters.Add(new SqlParameter("@AuditDate", FireFightingSystemDetailSiteAuditGet.AuditDate));
                    cmd.CommandType = CommandType.StoredProcedure;
                    List<FireFightingSystemSiteAuditModel> response = new List<FireFightingSystemSiteAuditModel>();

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
        /// Every int and DateTime column is cast directly, so a NULL in any of them, Checkout
        /// included, throws InvalidCastException. The ...String columns arrive already formatted
        /// from the procedure, and NULLs there become empty strings through DBNull.ToString().
        /// </summary>
        private FireFightingSystemSiteAuditModel MapToValue(SqlDataReader reader)
        {
            return new FireFightingSystemSiteAuditModel()
            {
                FireFightingSystemId = (int)reader["FireFightingSystemId"],
                UserId = (int)reader["UserId"],
                SiteId = (int)reader["SiteId"],
                WorkOrderId = (int)reader["WorkOrderId"],
                Checkin = (DateTime)reader["Checkin"],
                Checkout = (DateTime)reader["Checkout"],
                AuditDate = (DateTime)reader["AuditDate"],
                SiteName = reader["SiteName"].ToString(),
                UserName = reader["UserName"].ToString(),
                WorkOrderNo = reader["WorkOrderNo"].ToString(),

                CheckinString = reader["CheckinString"].ToString(),
                CheckoutString = reader["CheckoutString"].ToString(),
                AuditDateString = reader["AuditDateString"].ToString(),
                PartyName = reader["PartyName"].ToString(),
                CompanyName = reader["CompanyName"].ToString(),
            };

        }

        /// <summary>
        /// Overload that takes a header's FireFightingSystemId, as read back by the other overload,
        /// and returns that header's detail rows, or an empty list when there are none.
        /// </summary>
        public async Task<List<FireFightingSystemDetailSiteAuditModel>> GetFireFightingSystemSiteAuditDetailsAsync(int Id)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspFireFightingSystemSiteAuditDetailSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@FireFightingSystemId", Id));
                    cmd.CommandType = CommandType.StoredProcedure;
                    List<FireFightingSystemDetailSiteAuditModel> response = new List<FireFightingSystemDetailSiteAuditModel>();

                    await sql.OpenAsync();

                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            response.Add(MapToDetailValue(reader));
                        }
                    }
                    return response;
                }
            }
        }

        /// <summary>
        /// Maps the detail id, statement and result columns. The parent FireFightingSystemId is not
        /// read here, so the returned models leave it unset; the caller already holds it as the
        /// query argument. NULL ids throw on the cast, while NULL text becomes an empty string.
        /// </summary>
        private FireFightingSystemDetailSiteAuditModel MapToDetailValue(SqlDataReader reader)
        {
            return new FireFightingSystemDetailSiteAuditModel()
            {
                FireFightingSystemDetailId = (int)reader["FireFightingSystemDetailId"],
                StatementTextId = (int)reader["StatementTextId"],
                StatementText = reader["StatementText"].ToString(),
                Observation = reader["Observation"].ToString(),
                status = reader["status"].ToString(),
            };

        }
    }
}
