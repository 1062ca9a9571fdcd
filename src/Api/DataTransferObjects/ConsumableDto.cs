/*
 * Carries a consumable item's core ids, name, unit and code, followed by names from joined tables
 * and a DetailCount for display.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class ConsumableDto
    {
        public int ConsumableId { get; set; }
        public int CompanyId { get; set; }
        /// <summary>
        /// VendorId, StockGroupId and UnitId are plain int (0 when unset). Their display names are
        /// kept separately below and may be null.
        /// </summary>
        public int VendorId { get; set; }
        public int StockGroupId { get; set; }
        public string? ConsumableName { get; set; }
        public int UnitId { get; set; }
        public int? HsnCode { get; set; }

        // Display only (from joined tables)
        public string? StockGroupName { get; set; }
        public string? UnitName { get; set; }
        public string? CompanyName { get; set; }
        /// <summary>
        /// DetailCount is a plain int and reads 0 unless it is filled.
        /// </summary>
        public int DetailCount { get; set; }
        public string? VendorName { get; set; }
    }
}
