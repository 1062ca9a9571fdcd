/*
 * A site audit entry for equipment maintenance: check-in and check-out times, the equipment and
 * technician, the PM_ and BD_ dates with the work recorded against them, and display names.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class EquipmentMaintenanceLogSiteAuditDto
    {
        public int EuipmentMaintenanceId { get; set; }
        public int SiteId { get; set; }
        public int WorkOrderId { get; set; }
        public int UserId { get; set; }
        /// <summary>
        /// Every date here except SiteAuditDate is a non-nullable DateTime, so an unset one reads
        /// as DateTime.MinValue rather than null.
        /// </summary>
        public DateTime Checkin { get; set; }
        public DateTime Checkout { get; set; }
        public string NameofEquipment { get; set; }
        public string RatingofEquipment { get; set; }
        public string Modelno_TypeofEquipment { get; set; }
        public string TechnicianName { get; set; }
        public DateTime PM_ScheduledDate { get; set; }
        public DateTime PM_CarriedoutDate { get; set; }
        public string ServiceRendered { get; set; }
        public DateTime BD_Date { get; set; }
        public string RectificationWorkCarriedOut { get; set; }
        public DateTime? SiteAuditDate { get; set; }
        public string SiteName { get; set; }
        public string WorkOrderNo { get; set; }
        public string UserName { get; set; }
        public string PartyName { get; set; }
        public string CompanyName { get; set; }
    }
}
