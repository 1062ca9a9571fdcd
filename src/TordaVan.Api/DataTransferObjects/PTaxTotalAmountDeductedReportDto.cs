/*
 * Totals for one month and year pair, held as two separate ints, with non-nullable decimal sums.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class PTaxTotalAmountDeductedReportDto
    {
        public int EarningMonth { get; set; }
        public int EarningYear { get; set; }
        public decimal TotalEarning { get; set; }
        public decimal ProfessionalTaxAmount { get; set; }
    }
}
