using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class SiteAuditRepository : ISiteAuditRepository
    {
        private readonly string _connectionString;
        public SiteAuditRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }


        // Get All Site Audit
        public async Task<List<SiteAuditModel>> GetAll()
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspSiteAuditSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    var response = new List<SiteAuditModel>();

                    await sql.OpenAsync();
                    using (var reader = await cmd.ExecuteReaderAsync())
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

        private SiteAuditModel MapToValue(SqlDataReader reader)
        {
            return new SiteAuditModel()
            {
                SiteAuditId = (int)reader["SiteAuditId"],
                SiteId = (int)reader["SiteId"],
                AuditDate = (DateTime)reader["AuditDate"],
                Remarks = reader["Remarks"].ToString()
            };
        }


        public async Task InsertSiteAudit(SiteAuditModel objSiteAudit)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspSiteAuditInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@SiteId", objSiteAudit.SiteId));
                    cmd.Parameters.Add(new SqlParameter("@AuditDate", objSiteAudit.AuditDate));
                    cmd.Parameters.Add(new SqlParameter("@Remarks", objSiteAudit.Remarks));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objSiteAudit.UserId));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        public async Task UpdateSiteAudit(SiteAuditModel objSiteAudit)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspSiteAuditUpdate", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@SiteAuditId", objSiteAudit.SiteAuditId));
                    cmd.Parameters.Add(new SqlParameter("@SiteId", objSiteAudit.SiteId));
                    cmd.Parameters.Add(new SqlParameter("@AuditDate", objSiteAudit.AuditDate));
                    cmd.Parameters.Add(new SqlParameter("@Remarks", objSiteAudit.Remarks));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objSiteAudit.UserId));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }

        public async Task DeleteSiteAudit(int id)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspSiteAuditDelete", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@SiteAuditId", id));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }
    }
}
