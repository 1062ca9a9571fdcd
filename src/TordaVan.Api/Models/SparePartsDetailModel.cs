/*
 * Input form of a spare part detail row. Unlike SparePartsDetailDto, it takes the rate date and
 * AMC or warranty dates as DateTime and adds a UserId.
 */
namespace TordaVan.Api.Models
{
    public class SparePartsDetailModel
    {
        public int SparePartsDetailId { get; set; }
        public int SparePartsId { get; set; }
        public int? Quantity { get; set; }
        public decimal Mrp { get; set; }
        public decimal PurchaseRate { get; set; }
        public DateTime RateActiveDate { get; set; }
        public string UnderAmcOrWarranty { get; set; }
        /// <summary>
        /// Both AMC dates are non-nullable, so an item not under AMC or warranty still carries
        /// DateTime values, which are MinValue when unset.
        /// </summary>
        public DateTime AmcOrWarrantyFromDate { get; set; }
        public DateTime AmcOrWarrantyToDate { get; set; }
        public int UserId { get; set; }
    }
}
