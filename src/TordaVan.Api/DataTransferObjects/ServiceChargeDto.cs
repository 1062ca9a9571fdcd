/*
 * Describes one service charge for output. Each id from company through work order is paired with
 * a name or number field, and the effective date is given both as a nullable DateTime and as a
 * preformatted string.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class ServiceChargeDto
    {
        public int ServiceChargeId { get; set; }
        public int CompanyId { get; set; }
        public int PartyId { get; set; }
        public int SiteId { get; set; }
        public int WorkOrderId { get; set; }
        public string ApplicableFor { get; set; } = null!;
        /// <summary>
        /// FixedRate and Percentage are both nullable, so a record may carry either, both or
        /// neither.
        /// </summary>
        public decimal? FixedRate { get; set; }
        public decimal? Percentage { get; set; }
        public DateTime? RateEffectiveDate { get; set; }
        public string CompanyName { get; set; } = null!;
        public string PartyName { get; set; } = null!;
        public string SiteName { get; set; } = null!;
        public string WorkOrderNo { get; set; } = null!;
        public string RateEffectiveDateString { get; set; } = null!;
    }
}
