/*
 * Holds one company's deduction rates plus its name. Each rate is decimal?, so a rate that was
 * never set is null instead of 0.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class CompanyDeductionDto
    { 
        public int DeductionId { get; set; }
        public int CompanyId { get; set; }
        public decimal? EmployeePfRate { get; set; }
        public decimal? EmployerPfRate { get; set; }
        public decimal? PTaxRate { get; set; }
        public decimal? EsiRate { get; set; }

        public string? CompanyName { get; set; }

    }
}
