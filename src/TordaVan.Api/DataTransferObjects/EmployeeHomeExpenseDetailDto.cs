/*
 * Describes one leg of a home travel expense, linked to its parent by HomeExpenseId, with site,
 * work order, route, mode of travel and cost.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class EmployeeHomeExpenseDetailDto
    {
        public int HomeExpenseDetailId { get; set; }
        public int HomeExpenseId {  get; set; }
        public string TravelFrom { get; set; }
        public int SiteId {  get; set; }
        public int WorkOrderId { get; set; }
        public string TravelTo { get; set; }
        public string ModeOfTravel { get; set; }
        public decimal Expenses { get; set; }
    }

    
}
