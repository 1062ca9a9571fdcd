/*
 * Pairs a KPI description with its type, carrying both the type id and its display name.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class KeyPerformanceIndicatorDto
    {
        public int KpiId { get; set; }

        public int KpiTypeId { get; set; }

        public string? KpiDescription { get; set; }

        public string? KpiTypeName { get; set; }
    }
}
