/*
 * One slab row. The salary bounds and the per-head tax are ints, while TotalTaxAmount is a decimal
 * and need not be whole.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class PTaxTotalEmployeeCountSlabReportDto
    {
        public int PtaxSlabId { get; set; }
        public int SalaryFrom { get; set; }
        public int SalaryTo { get; set; }
        public int TaxAmount { get; set; }
        public int EmployeeCount { get; set; }
        public decimal TotalTaxAmount { get; set; }
    }
}
