/*
 * Describes one service line of a work order: designation, headcount, unit rate and amount, pay
 * parts such as basic, DA, HRA, allowances, leave and bonus, gross and net salary, cost to
 * company, and category, department and nature of work with their names.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class WorkOrderServiceDetailDto
    {
        public int ServiceDetailId { get; set; }
        public int ServiceId { get; set; }
        public int DesignationId { get; set; }
        public int NumberOfEmployees { get; set; }
        /// <summary>
        /// UnitRate and Amount are non-nullable decimals, so an unset value reads as 0; no field
        /// here is worked out from the others.
        /// </summary>
        public decimal UnitRate { get; set; }
        public decimal Amount { get; set; }
        /// <summary>
        /// Pay parts are nullable, so a missing part stays null rather than 0, and sums over them
        /// must deal with null.
        /// </summary>
        public decimal? BasicRate { get; set; }
        public decimal? DaRate { get; set; }
        public decimal? HraRate { get; set; }
        public decimal? OtherAllowance { get; set; }
        public decimal? LeaveRate { get; set; }
        public decimal? BonusAmount { get; set; }
        public DateTime? RateEffectiveDate { get; set; }
        /// <summary>
        /// RevisedOrNewRate is a plain bool that pairs with RateEffectiveDate, which can be null.
        /// </summary>
        public bool RevisedOrNewRate { get; set; }
        public decimal? GrossSalary { get; set; }
        public decimal? NetSalary { get; set; }
        public decimal? CostToCompany { get; set; }
        public int EmployeeCategoryId { get; set; }
        public int DepartmentId { get; set; }
        public int NatureOfWorkId { get; set; }
        public string? DesignationName { get; set; }
        public string? EmployeeCategoryName { get; set; }
        public string? DepartmentName { get; set; }
        public string? NatureOfWork { get; set; }
        /// <summary>
        /// TaxAmount is a string, unlike the decimal amounts around it.
        /// </summary>
        public string? TaxAmount { get; set; }
        public int WorkOrderId { get; set; }
        public int WorkOrderTypeId { get; set; }
        public int? UserId { get; set; }
        /// <summary>
        /// WorkOrderToDate is nullable and typed, while RateEffectiveDateString repeats the
        /// effective date as text.
        /// </summary>
        public DateTime? WorkOrderToDate { get; set; }
        public string? RateEffectiveDateString { get; set; }
    }
}
