/*
 * Describes one set of earning rates for an employee: a basic rate, optional DA, HRA, leave,
 * bonus, overtime and allowance rates, a bonus cap, and the party, site and work order it applies
 * to, with display names.
 */
using System;

namespace TordaVan.Api.DataTransferObjects
{
    public class EmployeeEarningDto
    {
        public int EarningId {  get; set; }
        public int CompanyId { get; set; }
        public int EmployeeId { get; set; }
        public decimal BasicRate {  get; set; }
        public decimal? DaRate { get; set; }
        public decimal? HraRate { get; set; }
        public decimal? LeaveRate { get; set; }
        /// <summary>
        /// The start is text in EffectiveDateString while EndDate is a DateTime?, so the two ends
        /// of the range use different types and either may be null.
        /// </summary>
        public string? EffectiveDateString { get; set; }
        public DateTime? EndDate { get; set; }
        public decimal? BonusRate { get; set; }
        public decimal? BonusCapAmount { get; set; }
        public decimal? OvertimeRate { get; set; }
        public decimal? SpecialAllowanceRate { get; set; }
        public decimal? GroomingAllowanceRate { get; set; }
        public decimal? ConveyanceAllowanceRate { get; set; }
        public decimal? EducationAllowanceRate { get; set; }
        public decimal? WelfareAllowanceRate { get; set; }
        public decimal? OtherAllowanceRate { get; set; }
        public string EmployeeName { get; set; } = null!;
        public string? PartyName { get; set; }
        public string? SiteName { get; set; }
        public int? WorkOrderId { get; set; }
        public int? SiteId {  get; set; }
        public int? PartyId {  get; set; }
        public string? WorkOrderNo { get; set; }
        public string DesignationName { get; set; } = null!;
    }
}
