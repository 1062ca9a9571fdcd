/*
 * Holds one set of PF, EPS, EDLI and administrative charge figures for a date range.
 */
namespace TordaVan.Api.Models
{
    public class PfContributionModel
    {
        public int ContributionId { get; set; }
        public decimal PfContribution { get; set; }
        public decimal EpsContribution { get; set; }
        public decimal EdliContribution { get; set; }
        public decimal AdministrativeCharge { get; set; }
        public DateTime ApplicableFrom { get; set; }
        /// <summary>
        /// ApplicableTo is nullable while ApplicableFrom is not, so a range can have a start with
        /// no end. The two string properties carry these dates as text.
        /// </summary>
        public DateTime? ApplicableTo { get; set; }
        public string? ApplicableFromString { get; set; }
        public string? ApplicableToString { get; set; }
        public int? UserId { get; set; }
    }
}
