/*
 * Assigns a whole-number weightage to one KPI, repeating the KPI's description and type name for
 * display.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class KpiWeightageDto
    {
        public int WeightageId { get; set; }

        public int KpiId { get; set; }

        public int Weightage { get; set; }

        public string? KpiDescription { get; set; }

        public string? KpiTypeName { get; set; }
    }
}
