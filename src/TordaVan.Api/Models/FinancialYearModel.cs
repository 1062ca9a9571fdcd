/*
 * Pairs a financial year's id with its text label and an optional user id.
 */
namespace TordaVan.Api.Models
{
    public class FinancialYearModel
    {
        public int FinancialYearId { get; set; }
        public string FinancialYear { get; set; } = null!;
        public int? UserId { get; set; }
    }

}
