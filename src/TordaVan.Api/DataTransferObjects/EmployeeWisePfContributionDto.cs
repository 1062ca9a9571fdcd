/*
 * One row of a per-employee contribution statement for a period: wages, worker and employer
 * shares, the rate, identity and address lines, and the period bounds as strings.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class EmployeeWisePfContributionDto
    {
        /// <summary>
        /// All amounts and the rate are non-nullable decimals, so missing values read 0 rather than
        /// null.
        /// </summary>
        public decimal GrossWages { get; set; }
        public decimal PayableAmount { get; set; }
        public decimal WorkerEpfShare { get; set; }
        public string Months { get; set; }
        public decimal EmployerEpfShare { get; set; }
        public decimal EmployerPensionFundShare { get; set; }
        public string EmployeeName { get; set; }
        public string CompanyName { get; set; }
        public string Uan { get; set; }
        public string FatherName { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string PostOffice { get; set; }
        public string PoliceStation { get; set; }
        public string Pincode { get; set; }
        public decimal EmployeePfRate { get; set; }
        public string FromDateString { get; set; }
        public string ToDateString { get; set; }
    }
}
