/*
 * Ties a weightage value to a KPI and KPI type, carrying the KPI description alongside, and offers
 * a pair of weightage id and value.
 */
namespace TordaVan.Api.Models
{
    public class KpiWeightageModel
    {
        public int WeightageId { get; set; }
        public int KpiId { get; set; }
        public int Weightage { get; set; }
        public string KpiDescription { get; set; } = null!;
        public int KpiTypeId { get; set; }
        public int? UserId { get; set; }
    }

    public class KpiWeightageDropdownModel
    {
        public int WeightageId { get; set; }
        public int Weightage { get; set; }
    }
}
