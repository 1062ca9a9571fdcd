/*
 * Describes one spare part detail row for output. Quantity and rates are numbers, while every date
 * is a preformatted string rather than a DateTime.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class SparePartsDetailDto
    {
        public int SparePartsDetailId { get; set; }
        public int SparePartsId { get; set; }
        /// <summary>
        /// Quantity is nullable, unlike Mrp and PurchaseRate, which read as zero when unset.
        /// </summary>
        public int? Quantity { get; set; }
        public decimal Mrp { get; set; }
        public decimal PurchaseRate { get; set; }
        public string RateActiveDateString { get; set; }
        public string LatestUpdatedDateString { get; set; }
        public string UnderAmcOrWarranty { get; set; }
        public string AmcOrWarrantyFromDateString { get; set; }
        public string AmcOrWarrantyToDateString { get; set; }
        public string SparePartsName { get; set; }
    }
}
