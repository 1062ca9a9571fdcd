/*
 * Holds one billing line for a service type, linked to its bill by BillingId.
 */
using System.ComponentModel.DataAnnotations;

namespace TordaVan.Api.Models
{
    public class BillingDetailModel
    {
        public int BillingDetailsId { get; set; }
        public int BillingId { get; set; }
        public int ServiceTypeId { get; set; }
        public string? ParticularDetail { get; set; }
        public decimal? ParticularAmount { get; set; }
        public decimal? CgstAmount { get; set; }
        public decimal? SgstAmount { get; set; }
        public decimal? IgstAmount { get; set; }
        public decimal? RoundOff { get; set; }
        /// <summary>
        /// Stored as given; nothing here sums the amount, tax parts and round-off into it.
        /// </summary>
        public decimal? TotalAmount { get; set; }
    }
}
