/*
 * One numbered row of a monthly contribution return: insurance number and name, the count and
 * total of wages paid, the employee deduction and status notes.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class MonthlyESIDto
    {
        public long SrlNo { get; set; }
        public string InsuranceNumber { get; set; }
        public string InsuranceName { get; set; }
        public decimal NoOfWagesPaid { get; set; }
        public int TotalAmountWagesPaid { get; set; }
        public decimal EmployeeConDeduction { get; set; }
        /// <summary>
        /// A string, unlike the numeric wage fields.
        /// </summary>
        public string AverageDailyWages { get; set; }
        public string? StillWorking { get; set; }
        public string? NewIMP { get; set; }
        public string? Remarks { get; set; }
    }
}
