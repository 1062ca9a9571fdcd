/*
 * Models a diesel generator fuel check audit: a header with site, work order, user, check-in and
 * check-out times, up to three operator names and the audit date, plus display strings and a
 * DetailList of statement rows. Each row points back by DieselGeneratorId and gives a value per
 * shift.
 */
namespace TordaVan.Api.Models
{
    public class DieselGeneratorFuelCheckSiteAuditModel
    {
        public int DieselGeneratorId { get; set; }
        public int SiteId { get; set; }
        public int WorkOrderId { get; set; }
        public int UserId { get; set; }
        public DateTime Checkin { get; set; }
        public DateTime Checkout { get; set; }
        public string? Operator1Name { get; set; }
        public string? Operator2Name { get; set; }
        public string? Operator3Name { get; set; }
        public DateTime AuditDate { get; set; }

        public string? SiteName { get; set; }
        public string? UserName { get; set; }
        public string? WorkOrderNo { get; set; }
        public string? CheckinString { get; set; }
        public string? CheckoutString { get; set; }
        public string? AuditDateString { get; set; }
        public string? PartyName { get; set; } 
        public string? CompanyName { get; set; }

        /// <summary>
        /// Not initialised, so it is null until a list is assigned.
        /// </summary>
        public List<DieselGeneratorFuelCheckDetailSiteAuditModel> DetailList { get; set; }

    }
    public class DieselGeneratorFuelCheckDetailSiteAuditModel
    {
        public int DieselGeneratorDetailId { get; set; }
        public int DieselGeneratorId { get; set; }
        public int StatementTextId { get; set; }
        public string? StatementText { get; set; }
        /// <summary>
        /// Shift1 is declared non-nullable while Shift2 and Shift3 allow null.
        /// </summary>
        public string Shift1 { get; set; }
        public string? Shift2 { get; set; }
        public string? Shift3 { get; set; }
        public string? Remarks { get; set; }
    }
}
