/*
 * Defines a key performance indicator with type id and description, plus an id-and-description
 * pair for selection lists.
 */
namespace TordaVan.Api.Models
{
    public class KeyPerformanceIndicatorModel
    {
        public int KpiId { get; set; }
        public int KpiTypeId { get; set; }
        public string KpiDescription { get; set; } = null!;
        public int? UserId { get; set; }
    }
    public class KeyPerformanceIndicatorDropdownModel
    {
        public int KpiId { get; set; }
        public string KpiDescription { get; set; }=null!;
        
    }
}
