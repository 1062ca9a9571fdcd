/*
 * Carries one priced stock entry for an accessory, tied to it by AccessoryId, with rate dates and
 * an optional warranty range.
 */
using System.ComponentModel.DataAnnotations;

namespace TordaVan.Api.Models
{
    public class AccessoriesDetailModel
    {
        public int AccessoryDetailId { get; set; }

         public int AccessoryId { get; set; }
         public int? Quantity { get; set; }
        public decimal Mrp { get; set; }
        public decimal PurchaseRate { get; set; }
        public DateTime RateActiveDate { get; set; }
        public DateTime LatestUpdatedDate { get; set; }
        /// <summary>
        /// Both warranty dates are nullable, so either end of the range may be absent.
        /// </summary>
        public DateTime? WarrantyFromDate { get; set; }
        public DateTime? WarrantyToDate { get; set; }
        public int? UserId { get; set; }

    }
}
