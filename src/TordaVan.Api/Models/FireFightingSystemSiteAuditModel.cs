/*
 * Describes a fire-fighting system site audit as a header with site, work order, user and time
 * fields plus a list of per-statement detail rows. Detail rows point back to their header through
 * FireFightingSystemId. Each time is held twice, as a DateTime and as a separate string. A third
 * type has only nullable site, work order, user and date fields, so any of them can be left out.
 */
using System;
using System.Collections.Generic;

namespace TordaVan.Api.Models
{
    public class FireFightingSystemSiteAuditModel
    {
        public int FireFightingSystemId { get; set; }
        public int SiteId { get; set; }
        public int WorkOrderId { get; set; }
        public int UserId { get; set; }
        /// <summary>
        /// Plain DateTime, so an unset value reads DateTime.MinValue rather than null; the matching
        /// string fields are set separately and nothing here keeps the two forms in step.
        /// </summary>
        public DateTime Checkin { get; set; }
        public DateTime Checkout { get; set; }
        public DateTime AuditDate { get; set; }
        public string SiteName { get; set; } = null!;
        public string UserName { get; set; } = null!;
        public string WorkOrderNo { get; set; } = null!;
        public string CheckinString { get; set; } = null!;
        public string CheckoutString { get; set; } = null!;
        public string AuditDateString { get; set; } = null!;
        public string PartyName { get; set; } = null!;
        public string CompanyName { get; set; } = null!;
        /// <summary>
        /// Has no initializer, so it is null until assigned; code adding rows must create the list
        /// first.
        /// </summary>
        public List<FireFightingSystemDetailSiteAuditModel> DetailList { get; set; }
    }
    public class FireFightingSystemDetailSiteAuditModel
    {
        public int FireFightingSystemDetailId { get; set; }
        /// <summary>
        /// Links the row to its parent header's FireFightingSystemId.
        /// </summary>
        public int FireFightingSystemId { get; set; }
        public int StatementTextId { get; set; }
        public string StatementText { get; set; } = null!;
        public string status { get; set; } = null!;
        public string Observation { get; set; } = null!;
    }
    /// <summary>
    /// Every property is nullable, so each can be omitted on its own.
    /// </summary>
    public class FireFightingSystemDetailSiteAuditGetModel
    {

        public int? SiteId { get; set; }
        public int? WorkOrderId { get; set; }
        public int? UserId { get; set; }
        public DateTime? AuditDate { get; set; }
    }
}
