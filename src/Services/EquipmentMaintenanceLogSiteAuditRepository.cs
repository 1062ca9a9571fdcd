/*
 * Stores and reads equipment maintenance log entries that were recorded during a site audit, all
 * through stored procedures. InsertEquipmentMaintenanceLogSiteAudit writes one entry.
 * EquipmentMaintenanceLogSiteAuditDetailsAsync fetches entries for a site, user, work order and
 * audit date and maps them with MapToValue. GetEquipmentMaintenanceLogSiteAuditList fetches a
 * company's entries and maps them with MapToList. The two mappers expect different column sets and
 * treat a NULL audit date differently, so each must stay paired with its own procedure. No method
 * catches exceptions.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using System.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using System.Data;

namespace TordaVan.Api.Data.Services
{
    public class EquipmentMaintenanceLogSiteAuditRepository : IEquipmentMaintenanceLogSiteAuditRepository
    {
        /// <summary>
        /// This is the only instance state. Each method creates, opens and disposes its own
        /// connection from it.
        /// </summary>
        private readonly string _connectionString;
        public EquipmentMaintenanceLogSiteAuditRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// Every model property is sent as a named parameter, so the procedure's parameter names
        /// and this list must match. Check-in, check-out, preventive-maintenance, breakdown and
        /// audit dates all go through as the model holds them.
        /// </summary>
        public async Task InsertEquipmentMaintenanceLogSiteAudit(EquipmentMaintenanceLogSiteAuditModel objEquipmentMaintenanceLog)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspEquipmentMaintenanceLogSiteAuditInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@SiteId", objEquipmentMaintenanceLog.SiteId));
                    cmd.Parameters.Add(new SqlParameter("@WorkOrderId", objEquipmentMaintenanceLog.WorkOrderId));
                    cmd.Parameters.Add(new SqlParameter("@UserId", objEquipmentMaintenanceLog.UserId));
                    cmd.Parameters.Add(new SqlParameter("@Checkin", objEquipmentMaintenanceLog.Checkin));
                    cmd.Parameters.Add(new SqlParameter("@Checkout", objEquipmentMaintenanceLog.Checkout));
                    cmd.Parameters.Add(new SqlParameter("@NameofEquipment", objEquipmentMaintenanceLog.NameofEquipment));
                    cmd.Parameters.Add(new SqlParameter("@RatingofEquipment", objEquipmentMaintenanceLog.RatingofEquipment));
                    cmd.Parameters.Add(new SqlParameter("@Modelno_TypeofEquipment", objEquipmentMaintenanceLog.Modelno_TypeofEquipment));
                    cmd.Parameters.Add(new SqlParameter("@TechnicianName", objEquipmentMaintenanceLog.TechnicianName));
                    cmd.Parameters.Add(new SqlParameter("@PM_ScheduledDate", objEquipmentMaintenanceLog.PM_ScheduledDate));
                    cmd.Parameters.Add(new SqlParameter("@PM_CarriedoutDate", objEquipmentMaintenanceLog.PM_CarriedoutDate));
                    cmd.Parameters.Add(new SqlParameter("@ServiceRendered", objEquipmentMaintenanceLog.ServiceRendered));
                    cmd.Parameters.Add(new SqlParameter("@BD_Date", objEquipmentMaintenanceLog.BD_Date));
                    cmd.Parameters.Add(new SqlParameter("@RectificationWorkCarriedOut", objEquipmentMaintenanceLog.RectificationWorkCarriedOut));
                    cmd.Parameters.Add(new SqlParameter("@SiteAuditDate", objEquipmentMaintenanceLog.SiteAuditDate));
                    await sql.OpenAsync();
                    // The affected-row count is discarded and nothing is returned, so callers
                    // learn of a failure only through an exception.
                    await cmd.ExecuteNonQueryAsync();
                }
            }
        }
        /// <summary>
        /// The four filter values are passed unchanged, and the procedure decides how they combine.
        /// The result is mapped by MapToValue, which also needs the preformatted date-string
        /// columns.
        /// </summary>
        public async Task<List<EquipmentMaintenanceLogSiteAuditModel>> EquipmentMaintenanceLogSiteAuditDetailsAsync(EquipmentMaintenanceLogSiteAuditGetModel EquipmentMaintenanceLogSiteAuditGet)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspEquipmentMaintenanceLogSiteAuditSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@SiteId", EquipmentMaintenanceLogSiteAuditGet.SiteId));
                    cmd.Parameters.Add(new SqlParameter("@UserId", EquipmentMaintenanceLogSiteAuditGet.UserId));
                    cmd.Parameters.Add(new SqlParameter("@workorderId", EquipmentMaintenanceLogSiteAuditGet.WorkOrderId));
                    cmd.Parameters.Add(new SqlParameter("@AuditDate", EquipmentMaintenanceLogSiteAuditGet.AuditDate));
                    cmd.CommandType = CommandType.StoredProcedure;
                    List<EquipmentMaintenanceLogSiteAuditModel> response = new List<EquipmentMaintenanceLogSiteAuditModel>();
                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            response.Add(MapToValue(reader));
                        }

                    }
                    // When no entries match, this returns an empty list, not null.
                    return response;

                }

            }
        }

        /// <summary>
        /// Every DateTime field here, including SiteAuditDate, is cast directly, so a NULL in any
        /// of those columns throws InvalidCastException. The selecting procedure must therefore
        /// return non-NULL dates.
        /// </summary>
        private EquipmentMaintenanceLogSiteAuditModel MapToValue(SqlDataReader reader)
        {
            return new EquipmentMaintenanceLogSiteAuditModel()
            {
                EuipmentMaintenanceId = (int)reader["EuipmentMaintenanceId"],
                UserId = (int)reader["UserId"],
                SiteId = (int)reader["SiteId"],
                WorkOrderId = (int)reader["WorkOrderId"],
                Checkin = (DateTime)reader["Checkin"],
                Checkout = (DateTime)reader["Checkout"],
                SiteAuditDate = (DateTime)reader["SiteAuditDate"],
                NameofEquipment = reader["NameofEquipment"].ToString(),
                RatingofEquipment = reader["RatingofEquipment"].ToString(),
                Modelno_TypeofEquipment = reader["Modelno_TypeofEquipment"].ToString(),
                TechnicianName = reader["TechnicianName"].ToString(),
                PM_ScheduledDate = (DateTime)reader["PM_ScheduledDate"],
                PM_CarriedoutDate = (DateTime)reader["PM_CarriedoutDate"],
                ServiceRendered = reader["ServiceRendered"].ToString(),
                BD_Date = (DateTime)reader["BD_Date"],
                RectificationWorkCarriedOut = reader["RectificationWorkCarriedOut"].ToString(),
                SiteName = reader["SiteName"].ToString(),
                WorkOrderNo = reader["WorkOrderNo"].ToString(),
                UserName = reader["UserName"].ToString(),
                CheckinString= reader["CheckinString"].ToString(),
                CheckoutString= reader["CheckoutString"].ToString(),
                AuditDateString= reader["AuditDateString"].ToString(),
                ScheduledDateString = reader["ScheduledDateString"].ToString(),
                CarriedoutDateString = reader["CarriedoutDateString"].ToString(),
                BDDateString = reader["BDDateString"].ToString(),
                PartyName = reader["PartyName"].ToString(),
                CompanyName = reader["CompanyName"].ToString()

            };
        }
        /// <summary>
        /// Returns every entry for the company as DTOs. Unlike the detail query, this does not need
        /// the date-string columns, because MapToList does not read them.
        /// </summary>
        public async Task<List<EquipmentMaintenanceLogSiteAuditDto>> GetEquipmentMaintenanceLogSiteAuditList(int companyId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("udspEquipmentMaintenanceLogSiteAuditListSelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@CompanyId", companyId));
                    List<EquipmentMaintenanceLogSiteAuditDto> response = new List<EquipmentMaintenanceLogSiteAuditDto>();
                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            response.Add(MapToList(reader));
                        }

                    }
                    return response;

                }

            }
        }

        /// <summary>
        /// The same column names as MapToValue are read here, except the date strings.
        /// SiteAuditDate is the only column allowed to be NULL, and the other dates still need
        /// values.
        /// </summary>
        private EquipmentMaintenanceLogSiteAuditDto MapToList(SqlDataReader reader)
        {
            return new EquipmentMaintenanceLogSiteAuditDto()
            {
                EuipmentMaintenanceId = (int)reader["EuipmentMaintenanceId"],
                SiteId = (int)reader["SiteId"],
                WorkOrderId = (int)reader["WorkOrderId"],
                UserId = (int)reader["UserId"],
                Checkin = (DateTime)reader["Checkin"],
                Checkout = (DateTime)reader["Checkout"],
                NameofEquipment = reader["NameofEquipment"].ToString(),
                RatingofEquipment = reader["RatingofEquipment"].ToString(),
                Modelno_TypeofEquipment = reader["Modelno_TypeofEquipment"].ToString(),
                TechnicianName = reader["TechnicianName"].ToString(),
                PM_ScheduledDate = (DateTime)reader["PM_ScheduledDate"],
                PM_CarriedoutDate = (DateTime)reader["PM_CarriedoutDate"],
                ServiceRendered = reader["ServiceRendered"].ToString(),
                BD_Date = (DateTime)reader["BD_Date"],
                RectificationWorkCarriedOut = reader["RectificationWorkCarriedOut"].ToString(),
                SiteAuditDate = Convert.IsDBNull(reader["SiteAuditDate"])? null : (DateTime)reader["SiteAuditDate"],
                SiteName = reader["SiteName"].ToString(),
                WorkOrderNo = reader["WorkOrderNo"].ToString(),
                UserName = reader["UserName"].ToString(),
                PartyName= reader["PartyName"].ToString(),
                CompanyName = reader["CompanyName"].ToString()

            };
        }
    }
}
