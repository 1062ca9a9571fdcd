/*
 * Holds one line of a delivery note: the item type, quantity, unit, rate and amount, then display
 * names from joins.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class DeliveryNoteDetailDto
    {
        public int DeliveryNoteDetailId { get; set; }
        public int DeliveryNoteId { get; set; }
        public int ItemTypeId { get; set; }
        public int RequiredQuantity { get; set; }
        public int UnitOfMeasurementId { get; set; }
        public decimal UnitRate { get; set; }
        /// <summary>
        /// Amount is stored as given and is not worked out from the rate. For example, 3 × 10.50
        /// gives 31.50 only if the filler sets Amount to that.
        /// </summary>
        public decimal Amount { get; set; }

        public int? IndividualIssuedQuantity { get; set; }   // optional (nullable)

        // ====== Display Columns (NOT in DB table, but used in grids & joins)
        public string? ItemTypeName { get; set; }
        public string? UnitName { get; set; }
        /// <summary>
        /// ItemId sits among the display columns but is a plain int, so it reads 0 when a join
        /// supplies nothing.
        /// </summary>
        public int ItemId { get; set; }
        public string? ItemName { get; set; }
    }
}
