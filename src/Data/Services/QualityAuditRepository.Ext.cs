/*
 * Writes quality audit records and their per-checkpoint detail rows to SQL Server through stored
 * procedures, and reads both back as DTOs. Each public method opens its own connection from the
 * stored connection string, runs one procedure and disposes everything before returning, so no
 * connection or transaction is shared between calls. The header insert returns the new audit's id
 * from the procedure's scalar result. The detail insert and the detail query both take an id of
 * that kind as QualityAuditId. The read methods stream rows through a reader and convert each row
 * with a private mapper.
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
    public class QualityAuditRepository : IQualityAuditRepository
    {

        /// <summary>
        /// Read once in the constructor and reused by every method to build a fresh SqlConnection
        /// per call.
        /// </summary>
        private readonly string _connectionString;

        public QualityAuditRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }


        /// <summary>
        /// Sends all nine audit header fields as procedure parameters and returns the value in the
        /// first column of the first row the procedure yields. The connection is opened only after
        /// all parameters are attached, and the command and connection are disposed whether the
        /// method returns or throws.
        /// </summary>
        public async Task<int> InsertQualityAuditList(QualityAuditModel objQualityAudit)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspQualityAuditInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", objQualityAudit.CompanyId));
                    cmd.Parameters.Add(new SqlParameter("@PartyId", objQualityAudit.PartyId));
                    cmd.Parameters.Add(new SqlParameter("@SiteId", objQualityAudit.SiteId));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", objQualityAudit.WorkOrderId));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objQualityAudit.UserId));
                    cmd.Parameters.Add(new SqlParameter("@NoOfCheckPointCompiled", objQualityAudit.NoOfCheckPointCompiled));
                    cmd.Parameters.Add(new SqlParameter("@TotalNoOfCheckPoints", objQualityAudit.TotalNoOfCheckPoints));
                    cmd.Parameters.Add(new SqlParameter("@Compliance_percentage", objQualityAudit.Compliance_percentage));
                    cmd.Parameters.Add(new SqlParameter("@QualityAuditDate", objQualityAudit.QualityAuditDate));

                    await sql.OpenAsync();
                    var output = await cmd.ExecuteScalarAsync();
                    // Going through the string form accepts any scalar whose text is a whole
                    // number, so a bigint or numeric identity value like "42" gives 42. If the
                    // procedure returns no row, output is null and ToString throws, and text
                    // outside the Int32 range makes Convert.ToInt32 throw OverflowException.
                    int lastInsertedId = Convert.ToInt32(output.ToString());
                    return lastInsertedId;
                }
            }
        }
        /// <summary>
        /// Inserts one checkpoint result; the affected-row count is discarded and nothing is
        /// returned, so success is signalled only by the absence of an exception.
        /// </summary>
        public async Task InsertQualityAuditDetaiLAudit(QualityAuditDetailModel objQualityDetailAudit)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspQualityAuditDetailInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@QualityAuditId", objQualityDetailAudit.QualityAuditId));
                    cmd.Parameters.Add(new SqlParameter("@CheckingPointId", objQualityDetailAudit.CheckingPointId));
                    cmd.Parameters.Add(new SqlParameter("@CheckingPoint", objQualityDetailAudit.CheckingPoint));
                    cmd.Parameters.Add(new SqlParameter("@JobDoneStatus", objQualityDetailAudit.JobDoneStatus));
                    cmd.Parameters.Add(new SqlParameter("@AuditorRemarks", objQualityDetailAudit.AuditorRemarks));

                    await sql.OpenAsync();
                    await cmd.ExecuteNonQueryAsync();
                    return;
                }
            }
        }

        /// <summary>
        /// Returns the audit rows the list procedure yields for the company, in the procedure's
        /// order; if no rows come back the result is an empty list, never null.
        /// </summary>
        public async Task<List<QualityAuditDto>> GetQualityAuditList(int companyId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspQualityAuditListSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));

                    List<QualityAuditDto> response = new List<QualityAuditDto>();
                    await sql.OpenAsync();

                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            response.Add(MapToQualityAuditList(reader));
                        }
                    }

                    return response;
                }
            }
        }
        /// <summary>
        /// Builds one DTO from the current reader row by column name, so the procedure must return
        /// every listed column or the indexer throws IndexOutOfRangeException. The plain int and
        /// DateTime casts throw InvalidCastException on a database NULL, while the two count fields
        /// and the percentage map NULL to null. The text fields call ToString, so a NULL there
        /// becomes an empty string rather than null.
        /// </summary>
        private QualityAuditDto MapToQualityAuditList(SqlDataReader reader)
        {
            return new QualityAuditDto
            {
                QualityAuditId = (int)reader["QualityAuditId"],
                CompanyId = (int)reader["CompanyId"],
                PartyId = (int)reader["PartyId"],
                SiteId = (int)reader["SiteId"],
                WorkOrderId = (int)reader["WorkOrderId"],
                UserId = (int)reader["UserId"],
                NoOfCheckPointCompiled = !Convert.IsDBNull(reader["NoOfCheckPointCompiled"]) ? (int?)reader["NoOfCheckPointCompiled"] : null,
                TotalNoOfCheckPoints = !Convert.IsDBNull(reader["TotalNoOfCheckPoints"]) ? (int?)reader["TotalNoOfCheckPoints"] : null,
                Compliance_percentage = !Convert.IsDBNull(reader["Compliance_percentage"]) ? (decimal?)reader["Compliance_percentage"] : null,
                QualityAuditDate = (DateTime)reader["QualityAuditDate"],
                CompanyName = reader["CompanyName"].ToString(),
                PartyName = reader["PartyName"].ToString(),
                SiteName = reader["SiteName"].ToString(),
                WorkOrderNo = reader["WorkOrderNo"].ToString(),
                UserName = reader["UserName"].ToString(),
                QualityAuditDateString = reader["QualityAuditDateString"].ToString()
            };
        }

        /// <summary>
        /// Same read pattern as the audit list, limited to the detail rows of one audit; no match
        /// gives an empty list.
        /// </summary>
        public async Task<List<QualityAuditDetailDto>> GetQualityAuditDetailList(int qualityAuditId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspQualityAuditDetailListSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@QualityAuditId", qualityAuditId));

                    List<QualityAuditDetailDto> response = new List<QualityAuditDetailDto>();
                    await sql.OpenAsync();

                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            response.Add(MapToQualityAuditDetailList(reader));
                        }
                    }

                    return response;
                }
            }
        }
        /// <summary>
        /// CheckingPointId is the only column mapped to a nullable number; the two other id columns
        /// must be non-NULL ints or the cast throws, and the text columns turn NULL into an empty
        /// string.
        /// </summary>
        private QualityAuditDetailDto MapToQualityAuditDetailList(SqlDataReader reader)
        {
            return new QualityAuditDetailDto
            {
                QualityAuditDetailId = (int)reader["QualityAuditDetailId"],
                QualityAuditId = (int)reader["QualityAuditId"],
                CheckingPointId = !Convert.IsDBNull(reader["CheckingPointId"]) ? (int?)reader["CheckingPointId"] : null,
                CheckingPoint = reader["CheckingPoint"].ToString(),
                JobDoneStatus = reader["JobDoneStatus"].ToString(),
                AuditorRemarks = reader["AuditorRemarks"].ToString()
            };
        }
    }
}
