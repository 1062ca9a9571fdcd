/*
 * Holds one employee's deductions for a single month and year, with no logic of its own. Each
 * deduction kind is a nullable decimal, so an amount that was never set stays null rather than
 * zero. TotalDeduction is stored as given, and nothing here adds up the other fields into it.
 */
namespace TordaVan.Api.Models
{
    public class EmployeeDeductionModel
    {
        public int DeductionDetailId { get; set; }
        public int DeductionId { get; set; }
        public int EmployeeId { get; set; }

        public int DeductionMonth { get; set; }
        public int DeductionYear { get; set; }

        public decimal? ProvidentFundAmount { get; set; }
        public decimal? ProfessionalTaxAmount { get; set; }
        public decimal? EsiAmount { get; set; }
        public decimal? IncomeTaxAmount { get; set; }
        public decimal? LabourWelfareFundAmount { get; set; }
        public decimal? AdvanceAmount { get; set; }
        public decimal? LoanAmount { get; set; }
        public decimal? InstallmentAmount { get; set; }
        public decimal? FineAmount { get; set; }
        public decimal? OtherDeduction1 { get; set; }
        public decimal? OtherDeduction2 { get; set; }
        public decimal? OtherDeduction3 { get; set; }
        public decimal? TotalDeduction { get; set; }
    }
}
