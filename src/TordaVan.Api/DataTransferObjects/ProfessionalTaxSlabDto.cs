/*
 * One tax slab row tied to a financial year, state and country, with no logic.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class ProfessionalTaxSlabDto
    {
        public int PtaxSlabId { get; set; }
        public int FinancialYearId { get; set; }
        public string? FinancialYear { get; set; }
        public string? FinancialMonth { get; set; }
        public int StateId { get; set; }
        public string? StateName { get; set; }
        public int CountryId { get; set; }
        public string? CountryName { get; set; }
        public int SalaryFrom { get; set; }
        public int SalaryTo { get; set; }
        public int TaxAmount { get; set; }
        /// <summary>
        /// String forms of TaxAmount, SalaryFrom and SalaryTo. Nothing here parses them or keeps
        /// them equal to the int fields.
        /// </summary>
        public string? TaxAmounts { get; set; }
        public string? SalaryFroms { get; set; }
        public string? SalaryTos { get; set; }
    }
}
