/*
 * A work order choice for a dropdown. It carries the pay type and optional int values for paid
 * leave and for festival leave and holidays.
 */
namespace TordaVan.Api.Models
{
    public class WorkOrderDropdownModel
    {
        public int WorkOrderId { get; set; }
        public string? WorkOrderNo { get; set; }
        public string? PayType { get; set; }
        public int? PaidLeave { get; set; }
        public int? FestivalLeaveAndHoliday { get; set; }
    }
}
