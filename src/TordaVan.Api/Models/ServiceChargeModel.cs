namespace TordaVan.Api.Models
{
    /// <summary>
    /// Input form of a service charge. It holds the same ids, applicability, rates and effective
    /// date as ServiceChargeDto, without the display names but with an optional UserId.
    /// </summary>
    public class ServiceChargeModel
    {
        public int ServiceChargeId { get; set; }
        public int CompanyId { get; set; }
        public int PartyId { get; set; }
        public int SiteId { get; set; }
        public int WorkOrderId { get; set; }
        public string ApplicableFor { get; set; } = null!;
        public decimal? FixedRate { get; set; }
        public decimal? Percentage { get; set; }
        public DateTime? RateEffectiveDate { get; set; }
        public int? UserId { get; set; }
    }
}
