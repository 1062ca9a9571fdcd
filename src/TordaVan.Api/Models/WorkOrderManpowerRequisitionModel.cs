/*
 * Plain data holder; only DesignationName is nullable, so unset numbers read 0 and unset dates
 * DateTime.MinValue.
 */
namespace TordaVan.Api.Models
{
    public class WorkOrderManpowerRequisitionModel
    {
        public int DesignationId { get; set; }
        public string? DesignationName { get; set; }
        public int NumberOfEmployees { get; set; }
        public DateTime WorkOrderFromDate { get; set; }
        public DateTime WorkOrderToDate { get; set; }
    }
}
