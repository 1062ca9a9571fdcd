/*
 * Holds one rate entry for a consumable item, with its quantity, prices and dates as strings, plus
 * the item name for display.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class ConsumableDetailDto
    {
        public int ConsumableDetailId { get; set; }
        public int ConsumableId { get; set; }
        public int? Quantity { get; set; }
        public decimal? Mrp { get; set; }
        /// <summary>
        /// PurchaseRate is plain decimal and reads 0 when unset, while Quantity and Mrp are
        /// nullable and stay null.
        /// </summary>
        public decimal PurchaseRate { get; set; }

        // string from frontend (yyyy-MM-dd)
        public string? RateActiveDateString { get; set; }
        /// <summary>
        /// Like the rate date, this is a string, and nothing here parses or checks it.
        /// </summary>
        public string? LatestUpdatedDateString { get; set; }

        // display only (from join)
        public string? ConsumableName { get; set; }
    }
}
