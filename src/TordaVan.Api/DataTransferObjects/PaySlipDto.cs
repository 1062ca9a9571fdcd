/*
 * One employee's pay slip as a flat property bag with no calculation. It holds attendance day
 * counts, earnings components, deductions, the rates behind them and the net payable figure.
 * Almost all numbers are non-nullable decimals, so an unset figure reads 0, while
 * AttendedDaysOnHoliday is a decimal? and can be null. Nothing here derives TotalEarning,
 * TotalDeduction or TotalPaybleAmount from their parts; they hold whatever the producer set.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class PaySlipDto
    {
        public string? PartyName { get; set; }
        public string? SiteName { get; set; }
        public string? CompanyName { get; set; }
        public string? EmployeeName { get; set; }
        public int DesignationId { get; set; }
        public string? DesignationName { get; set; }
        public int DepartmentId { get; set; }
        public string? DepartmentName { get; set; }
        public string? EpfNumber { get; set; }
        public string? EsiNumber { get; set; }
        public decimal AttendedDays { get; set; }
        public decimal AbsentDays { get; set; }
        public decimal CasualLeaveTaken { get; set; }
        public decimal FestivalLeaveAndHolidayTaken { get; set; }
        public decimal PaidLeaveTaken { get; set; }
        public decimal SickLeaveTaken { get; set; }
        public decimal WeeklyOffDays { get; set; }
        /// <summary>
        /// The only nullable day count, so code that sums days has to handle null here.
        /// </summary>
        public decimal? AttendedDaysOnHoliday { get; set; }
        public string? PayType { get; set; }
        public decimal BasicAmount { get; set; }
        public decimal BonusAmount { get; set; }
        public decimal ConveyanceAmount { get; set; }
        public decimal DaAmount { get; set; }
        public decimal EducationAllowanceAmount { get; set; }
        public decimal GroomingAllowanceAmount { get; set; }
        public decimal HraAmount { get; set; }
        public decimal LeaveAmount { get; set; }
        public decimal OverTimeAmount { get; set; }
        public decimal SpecialAllowance { get; set; }
        public decimal WelfareAllowanceAmount { get; set; }
        public decimal TotalEarning { get; set; }
        public decimal AdvanceAmount { get; set; }
        public decimal EsiAmount { get; set; }
        public decimal FineAmount { get; set; }
        public decimal IncomeTaxAmount { get; set; }
        public decimal EmployeeLwfAmount { get; set; }
        public decimal EmployerLwfAmount { get; set; }
        public decimal OtherDeduction1 { get; set; }
        public decimal OtherDeduction2 { get; set; }
        public decimal OtherDeduction3 { get; set; }
        public decimal ProfessionalTaxAmount { get; set; }
        public decimal ProvidentFundAmount { get; set; }
        public decimal TotalDeduction { get; set; }
        public decimal TotalPaybleAmount { get; set; }
        public decimal OtherAllowance1 { get; set; }
        public decimal OtherAllowance2 { get; set; }
        public decimal OtherAllowance3 { get; set; }
        /// <summary>
        /// RoundOff here and DeductionRoundoff below are separate fields, and neither is applied to
        /// any total in this class.
        /// </summary>
        public decimal RoundOff { get; set; }
        public decimal BasicPay { get; set; }
        public string? UniversalAccountNumber { get; set; }
        public decimal TotalPaidDays { get; set; }
        /// <summary>
        /// Rate fields sit beside matching amount fields, such as HraRate next to HraAmount, but no
        /// code here links them.
        /// </summary>
        public decimal HraRate { get; set; }
        public decimal ConveyanceAllowanceRate { get; set; }
        public decimal GroomingAllowanceRate { get; set; }
        public decimal LeaveRate { get; set; }
        public decimal OvertimeRate { get; set; }
        public decimal DeductionRoundoff { get; set; }
        public decimal BonusRate { get; set; }
        /// <summary>
        /// A decimal, so part hours such as 2.5 fit; the matching money value is OverTimeAmount.
        /// </summary>
        public decimal OvertimeHours { get; set; }
        public decimal OtherAllowanceRate { get; set; }
        /// <summary>
        /// Separate from OtherAllowance1 to OtherAllowance3 and from OtherAllowanceRate; each is an
        /// independent value.
        /// </summary>
        public decimal OtherAllowance { get; set; }
    }
}
