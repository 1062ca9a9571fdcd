/*
 * Reads and writes plumbing, water and drainage site audits through stored procedures: a header
 * row per audit and detail rows tied to it by PlumbingWaterSiteAuditId. Each public method opens
 * its own connection from the stored connection string, runs one procedure and disposes the
 * connection even when an exception escapes. Nothing here catches errors, so database and cast
 * failures reach the caller. Because every call uses a separate connection with no transaction, a
 * header insert and the detail inserts that follow it are committed independently.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class PlumberWaterDrainageSiteAuditRepository : IPlumberWaterDrainageSiteAuditRepository
    {
        private readonly string _connectionString;

        /// <summary>
        /// Keeps only the "DefaultConnection" string; no connection is held between calls.
        /// </summary>
        public PlumberWaterDrainageSiteAuditRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");

        }

        /// <summary>
        /// Sends SiteId, UserId, WorkOrderId and AuditDate from the filter object on every call.
        /// Which of them narrow the result is decided inside
        /// udspPlumberWaterDrainageSiteAuditSelect.
        /// </summary>
        public async Task<List<PlumberWaterDrainageSiteAuditModel>> GetPlumberWaterDrainageSiteAuditDetailsAsync(PlumberWaterDrainageSiteAuditGetModel objpolumberWaterDrainageSiteAudit)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspPlumberWaterDrainageSiteAuditSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@SiteId", objpolumberWaterDrainageSiteAudit.SiteId));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objpolumberWaterDrainageSiteAudit.UserId));
                    cmd.Parameters.Add(new SqlParameter("@workorderId", objpolumberWaterDrainageSiteAudit.WorkOrderId));
                    cmd.Parameters.Add(new SqlParameter("@AuditDate", objpolumberWaterDrainageSiteAudit.AuditDate));
                    cmd.CommandType = CommandType.StoredProcedure;

                    List<PlumberWaterDrainageSiteAuditModel> response = new List<PlumberWaterDrainageSiteAuditModel>();
                    await sql.OpenAsync();
                    // Each row is mapped as it is read, so a cast failure on any row aborts the
                    // whole call and discards the rows already read.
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
        /// The id and date columns are unboxed directly, so a NULL or a differently typed column
        /// throws InvalidCastException. The row also carries preformatted text versions of the
        /// check-in, check-out and audit dates alongside the DateTime values. Name and number
        /// columns use ToString, giving an empty string for NULL.
        /// </summary>
        private PlumberWaterDrainageSiteAuditModel MapToValue(SqlDataReader reader)
        {
            return new PlumberWaterDrainageSiteAuditModel()
            {
                PlumbingWaterSiteAuditId = (int)reader["PlumbingWaterSiteAuditId"],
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
        /// Inserts one audit header and returns the first column of the first row the procedure
        /// selects, converted to int.
        /// </summary>
        public async Task<int> InsertPlumberWaterDrainageSiteAudit(PlumberWaterDrainageSiteAuditModel objPlumberWaterDrainageSiteAudit)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspPlumberWaterDrainageSiteAuditInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@SiteId", objPlumberWaterDrainageSiteAudit.SiteId));
                    cmd.Parameters.Add(new SqlParameter("@AuditDate", objPlumberWaterDrainageSiteAudit.AuditDate));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", objPlumberWaterDrainageSiteAudit.WorkOrderId));
                    cmd.Parameters.Add(new SqlParameter("@Checkin", objPlumberWaterDrainageSiteAudit.Checkin));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objPlumberWaterDrainageSiteAudit.UserId));
                    cmd.Parameters.Add(new SqlParameter("@Checkout", objPlumberWaterDrainageSiteAudit.Checkout));

                    await sql.OpenAsync();
                    // The scalar is turned into text and then parsed, so any integer-valued
                    // numeric type works the same way: a boxed 42 of type int, bigint or numeric
                    // becomes "42" and then 42. A non-numeric value makes Convert.ToInt32 throw
                    // FormatException.
                    int val; object o = await cmd.ExecuteScalarAsync(); o = o.ToString(); val = System.Convert.ToInt32(o.ToString());
                    return val;
                }
            }
        }

        /// <summary>
        /// Inserts one detail line for the header named by PlumbingWaterSiteAuditId. The property
        /// and parameter are spelled Remaks on both sides and must stay matched to the procedure's
        /// parameter name.
        /// </summary>
        public async Task InsertPlumberWaterDrainageDetailSiteAudit(PlumberWaterDrainageSiteAuditDetailModel objPlumberWaterDrainageDetailSiteAudit)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspPlumberWaterDrainageSiteAuditDetailInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@PlumbingWaterSiteAuditId", objPlumberWaterDrainageDetailSiteAudit.PlumbingWaterSiteAuditId));
                    cmd.Parameters.Add(new SqlParameter("@StatementTextId", objPlumberWaterDrainageDetailSiteAudit.StatementTextId));
                    cmd.Parameters.Add(new SqlParameter("@StatementText", objPlumberWaterDrainageDetailSiteAudit.StatementText));
                    cmd.Parameters.Add(new SqlParameter("@Observation", objPlumberWaterDrainageDetailSiteAudit.Observation));
                    cmd.Parameters.Add(new SqlParameter("@Remaks", objPlumberWaterDrainageDetailSiteAudit.Remaks));


                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                    return;
                }
            }
        }

        /// <summary>
        /// Returns every detail line of one audit header, identified by its
        /// PlumbingWaterSiteAuditId. An unknown id gives an empty list.
        /// </summary>
        public async Task<List<PlumberWaterDrainageSiteAuditDetailModel>> GetPlumberWaterDrainageSiteAuditdetailDetailsAsync(int Id)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspPlumberWaterDrainageSiteAuditDetailSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@PlumbingWaterSiteAuditId", Id));
                    cmd.CommandType = CommandType.StoredProcedure;

                    List<PlumberWaterDrainageSiteAuditDetailModel> response = new List<PlumberWaterDrainageSiteAuditDetailModel>();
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
        /// PlumbingWaterDetailSiteAuditId and StatementTextId must be non-NULL integers or the cast
        /// throws. The three text fields become empty strings when NULL.
        /// </summary>
        private PlumberWaterDrainageSiteAuditDetailModel MapToDetailValue(SqlDataReader reader)
        {
            return new PlumberWaterDrainageSiteAuditDetailModel()
            {
                PlumbingWaterDetailSiteAuditId = (int)reader["PlumbingWaterDetailSiteAuditId"],
                StatementTextId = (int)reader["StatementTextId"],
                StatementText = reader["StatementText"].ToString(),
                Observation = reader["Observation"].ToString(),
                Remaks = reader["Remaks"].ToString(),
            };
        }

    }

}
