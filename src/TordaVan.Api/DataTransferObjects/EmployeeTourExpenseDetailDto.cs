/*
 * One expense line of a trip, linked to its parent by TripId and to an account by AccountId, with
 * the amount held as a decimal.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class EmployeeTourExpenseDetailDto
    {
        public int TripDetailId { get; set; }

        public int TripId { get; set; }
        public int AccountId { get; set; }

        public decimal Expense { get; set; }

        public string? ModeOfTravel { get; set; }

        public string? ClassOfTravel { get; set; }

        public string? AccountCode { get; set; }

        public string? AccountDescription { get; set; }
        public string MarketWorked { get; set; }

    }
}
