/*
 * Names a stock record, a financial year and a carry-forward date.
 */
namespace TordaVan.Api.Models
{
    public class StockCarryForwardModel
    {
        public int StockId { get; set; }
        public int FinancialYearId { get; set; }
        public DateTime CarryForwardDate { get; set; }
    }
}
