/*
 * One salary sheet row per employee. It carries company and site address text, work order details,
 * attendance counts, earning and deduction amounts, rates, and the attendance month and year. It
 * has no behaviour and stores every figure as given. The numbers are non-nullable decimals that
 * read 0 when unset, and AttendedDaysOnHoliday is the only nullable one.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class SalarySheetDto
    {
        /// <summary>
        /// A long, as in PTaxReportDto, so row numbers past the int limit of 2,147,483,647 still
        /// fit.
        /// </summary>
        public long SrlNo { get; set; }
        public string CompanyAddress1 { get; set; } = null!;
        public string CompanyAddress2 { get; set; } = null!;
        public string CompanyPostOffice { get; set; } = null!;
        public string CompanyPoliceStation { get; set; } = null!;
        public string CompanyPincode { get; set; } = null!;
        public string CompanyCityName { get; set; } = null!;
        public string SiteAddress1 { get; set; } = null!;
        public string SiteAddress2 { get; set; } = null!;
        public string SitePostOffice { get; set; } = null!;
        public string SitePoliceStation { get; set; } = null!;
        public string SitePincode { get; set; } = null!;
        public string SiteCityName { get; set; } = null!;
        public string NatureOfWork { get; set; } = null!;
        public string WorkOrderNo { get; set; } = null!;
        public string SiteName { get; set; } = null!;
        public string CompanyName { get; set; } = null!;
        public string EmployeeName { get; set; } = null!;
        public string DesignationName { get; set; } = null!;
        public string DepartmentName { get; set; } = null!;
        public decimal AttendedDays { get; set; }
        public decimal AbsentDays { get; set; }
        public decimal CasualLeaveTaken { get; set; }
        public decimal FestivalLeaveAndHolidayTaken { get; set; }
        public decimal PaidLeaveTaken { get; set; }
        public decimal SickLeaveTaken { get; set; }
        public decimal WeeklyOffDays { get; set; }
        /// <summary>
        /// The month's day count sits beside the attended, absent, leave and weekly off counts, but
        /// no code here checks that those counts add up to it.
        /// </summary>
        public decimal TotalNoOfDaysInMonth { get; set; }
        public decimal OvertimeHours { get; set; }
        /// <summary>
        /// A decimal?, so this count can be null, while every other day count reads 0 when unset.
        /// </summary>
        public decimal? AttendedDaysOnHoliday { get; set; }
        public decimal BasicAmount { get; set; }
        public decimal BonusAmount { get; set; }
        public decimal ConveyanceAmount { get; set; }
        public decimal DaAmount { get; set; }
        public decimal EducationAllowanceAmount { get; set; }
        public decimal GroomingAllowanceAmount { get; set; }
        public decimal HraAmount { get; set; }
        public decimal LeaveAmount { get; set; }
        public decimal OtherAllowance1 { get; set; }
        public decimal OtherAllowance2 { get; set; }
        public decimal OtherAllowance3 { get; set; }
        public decimal OverTimeAmount { get; set; }
        public decimal SpecialAllowance { get; set; }
        public decimal WelfareAllowanceAmount { get; set; }
        /// <summary>
        /// TotalEarning and TotalActualEarning are two independent fields, and this class gives no
        /// rule relating them.
        /// </summary>
        public decimal TotalEarning { get; set; }
        public decimal TotalActualEarning { get; set; }
        public decimal AdvanceAmount { get; set; }
        public decimal EsiAmount { get; set; }
        public decimal FineAmount { get; set; }
        public decimal IncomeTaxAmount { get; set; }
        /// <summary>
        /// The installment and loan amounts have no counterpart in PaySlipDto.
        /// </summary>
        public decimal InstallmentAmount { get; set; }
        public decimal EmployeeLwfAmount { get; set; }
        public decimal EmployerLwfAmount { get; set; }
        public decimal LoanAmount { get; set; }
        public decimal OtherDeduction1 { get; set; }
        public decimal OtherDeduction2 { get; set; }
        public decimal OtherDeduction3 { get; set; }
        public decimal ProfessionalTaxAmount { get; set; }
        public decimal ProvidentFundAmount { get; set; }
        public decimal TotalDeduction { get; set; }
        public decimal TotalPaybleAmount { get; set; }
        public decimal RoundOff { get; set; }
        public decimal BasicPay { get; set; }
        /// <summary>
        /// The rates here include SpecialAllowanceRate, EducationAllowanceRate,
        /// WelfareAllowanceRate and DaRate, which PaySlipDto lacks. Each is a plain stored value.
        /// </summary>
        public decimal SpecialAllowanceRate { get; set; }
        public decimal GroomingAllowanceRate { get; set; }
        public decimal ConveyanceAllowanceRate { get; set; }
        public decimal EducationAllowanceRate { get; set; }
        public decimal WelfareAllowanceRate { get; set; }
        public decimal OtherAllowanceRate { get; set; }
        public decimal LeaveRate { get; set; }
        public decimal BonusRate { get; set; }
        public decimal HraRate { get; set; }
        public decimal DaRate { get; set; }
        public decimal OtherAllowance { get; set; }
        /// <summary>
        /// A leave count placed after the rates rather than with the other leave counts; it is not
        /// part of any sum in this class.
        /// </summary>
        public decimal SpecialLeaveTaken { get; set; }
        /// <summary>
        /// Month and year are two ints. A default instance holds 0 for both, and no calendar month
        /// matches that.
        /// </summary>
        public int AttendanceMonth { get; set; }
        public int AttendanceYear { get; set; }
    }
}
