/*
 * Plain data holder with no behaviour: numeric keys, money values as decimals, and four dates
 * carried as preformatted strings rather than DateTime values.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class AccessoriesDetailDto
    {
        public int AccessoryDetailId { get; set; }
        public int AccessoryId { get; set; }
        /// <summary>
        /// Nullable, so an unset quantity stays null instead of reading as zero.
        /// </summary>
        public int? Quantity { get; set; }
        public decimal Mrp { get; set; }
        public decimal PurchaseRate { get; set; }
        public string RateActiveDateString { get; set; } = null!;
        public string LatestUpdatedDateString { get; set; } = null!;
        public string WarrantyFromDateString { get; set; } = null!;
        public string WarrantyToDateString { get; set; } = null!;
        public string AccessoryName { get; set; } = null!;
    }
}
