/*
 * Holds one month's salary line for an earning record: earning components, deduction amounts,
 * totals and net pay, flags for which of ESI and PF deductions apply, and party, site and work
 * order names for display. Only BasicAmount, DaAmount and HraAmount are non-nullable; the rest are
 * decimal?, so an unused component can stay null rather than 0. No arithmetic happens here, so
 * TotalEarning, TotalDeduction, GrossWage and NetSalary hold whatever the producer set.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class EmployeeEarningDetailDto
    {
        public int EarningDetailsId { get; set; }
        public int EarningId { get; set; }
        public int EarningMonth { get; set; }
        public int EarningYear { get; set; }
        public decimal BasicAmount { get; set; }
        public decimal DaAmount { get; set; }
        public decimal HraAmount { get; set; }
        public decimal? SpecialAllowance { get; set; }
        public decimal? ConveyanceAmount { get; set; }
        public decimal? GroomingAllowanceAmount { get; set; }
        public decimal? WelfareAllowanceAmount { get; set; }
        public decimal? EducationAllowanceAmount { get;set; }
        public decimal? OtherAllowance { get; set; }
        public decimal? OverTimeAmount { get; set; }
        public decimal? LeaveEncashment { get; set; }
        public decimal? BonusAmount { get; set; }
        public decimal? TotalEarning { get; set; }
        /// <summary>
        /// The three deduction flags are separate bool? values; nothing here keeps them mutually
        /// exclusive, so a consumer has to check each one.
        /// </summary>
        public bool? BothEsiPfDeduction { get; set; }
        public bool? OnlyEsiDeduction { get; set; }
        public bool? NoEsiPfDeduction { get; set; }
        public string? Reason { get; set; }
        public decimal? OtherAllowance1 { get; set; }
        public decimal? OtherAllowance2 { get; set; }
        public decimal? OtherAllowance3 { get; set; }
        public decimal? EsiAmount { get; set; }
        public decimal? FineAmount { get; set; }
        public decimal? IncomeTaxAmount { get; set; }
        public decimal? InstallmentAmount { get; set; }
        public decimal? LoanAmount { get; set; }
        public decimal? ProfessionalTaxAmount { get; set; }
        public decimal? PfAmount { get; set; }
        public decimal? TotalDeduction {  get; set; }
        public decimal? NetSalary {  get; set; }
        public string? PartyName { get; set;}
        public string? SiteName { get; set; }
        public string? WorkOrderNo { get; set; }
        public decimal? LeaveAmount { get; set; }
        public decimal? Roundoff { get; set; }
        public decimal? AdvanceAmount { get; set; }
        /// <summary>
        /// SalaryProcessed is a plain bool that defaults to false, while Locked is bool? and can
        /// also be null.
        /// </summary>
        public bool SalaryProcessed { get; set; }      
        public bool? Locked { get; set; }
        public int DeductionDetailId { get; set; }
        public decimal? OtherDeduction1 { get; set; }
        public decimal? OtherDeduction2 { get; set; }
        public decimal? OtherDeduction3 { get; set; }
        public string? DeductionReason { get; set; }
        public decimal? GrossWage { get; set; }
        
    }
}
