/*
 * One professional tax slab: for a financial year, month and state, the salary range from
 * SalaryFrom to SalaryTo maps to a fixed TaxAmount.
 */
namespace TordaVan.Api.Models
{
    public class ProfessionalTaxSlabModel
    {
        public int PtaxSlabId { get; set; }
        public int FinancialYearId { get; set; }
        public string? FinancialMonth { get; set; }
        public int StateId { get; set; }
        /// <summary>
        /// Salaries and tax are whole ints, so fractional amounts cannot be held.
        /// </summary>
        public int SalaryFrom { get; set; }
        public int SalaryTo { get; set; }
        public int TaxAmount { get; set; }
        public int? UserId { get; set; }
    }
}
