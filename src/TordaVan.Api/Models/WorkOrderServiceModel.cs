/*
 * Plain data holder with no logic: apart from ServiceId, WorkOrderId, WorkOrderTypeId and UserId,
 * every value is nullable, so an unset rate, flag, count or date reads null rather than zero or
 * false.
 */
namespace TordaVan.Api.Models
{
    public class WorkOrderServiceModel
    {
        public int ServiceId { get; set; }
        public int WorkOrderId { get; set; }
        public int WorkOrderTypeId { get; set; }
        public string? PayType { get; set; }
        /// <summary>
        /// Each ...HeadId is a string, while the count or rate beside it is numeric; nothing in
        /// this class links one to the other.
        /// </summary>
        public int? PaidLeave { get; set; }
        public string? LeaveHeadId { get; set; }
        public int? FestivalLeaveAndHoliday { get; set; }
        public string? HolidayHeadId { get; set; }
        public string? GrossEarningId { get; set; }
        public string? OvertimePayType { get; set; }
        public string? OvertimeHeadId { get; set; }
        public decimal? OvertimeRate { get; set; }
        public string? WeeklyOffDay { get; set; }
        public bool? BonusActive { get; set; }
        public decimal? BonusRate { get; set; }
        public string? BonusHeadId { get; set; }
        public decimal? BonusCapAmount { get; set; }
        public decimal? EmployeeLwf { get; set; }
        public decimal? EmployerLwf { get; set; }
        /// <summary>
        /// The facility and challan flags are bool?, so null is kept apart from false.
        /// </summary>
        public bool? RestRoom { get; set; }
        public bool? DrinkingWater { get; set; }
        public bool? Creches { get; set; }
        public bool? FirstAid { get; set; }
        public bool? PFChallan { get; set; }
        public bool? ESIChallan { get; set; }
        public bool? PTaxChallan { get; set; }
        /// <summary>
        /// These amounts have no stated unit or range, and nothing here checks them.
        /// </summary>
        public decimal? ServiceCharge { get; set; }
        public decimal? SpecialAllowance { get; set; }
        public decimal? ConveyanceAmount { get; set; }
        public decimal? GroomingAllowance { get; set; }
        public decimal? WelfareAllowance { get; set; }
        public decimal? EducationAllowance { get; set; }
        public decimal? EmployeePfRate { get; set; }
        public string? EmployeePfHeadId { get; set; }
        public decimal? EmployeeEsicRate { get; set; }
        public string? EmployeeEsicHeadId { get; set; }
        public decimal? EmployerPfRate { get; set; }
        public string? EmployerPfHeadId { get; set; }
        public decimal? EmployerEsicRate { get; set; }
        public string? EmployerEsicHeadId { get; set; }
        public decimal? Uniform { get; set; }
        public string? LeavePayType { get; set; }
        public string? BonusPayType { get; set; }
        public string? BonusSession { get; set; }
        /// <summary>
        /// BonusFrom and BonusTo are not checked against each other, so From may fall after To.
        /// </summary>
        public DateTime? BonusFrom { get; set; }
        public DateTime? BonusTo { get; set; }
        /// <summary>
        /// UserId is a non-nullable int here, unlike the int? UserId of the other work-order
        /// models, so it reads 0 when unset.
        /// </summary>
        public int UserId { get; set; }
    }
}
