/*
 * Flat record of a spare part tied to one machine, with purchase date, quantity, a warranty-or-AMC
 * flag and period, start date, asset code and optional price.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class SparePartsDtoOld
    {
        public int SparePartId { get; set; }
        public string SparePartName { get; set; }
        public int MachineId { get; set; }
        public DateTime PurchaseDate { get; set; }
        public int Quantity { get; set; }
        /// <summary>
        /// The flag is a bool, the period is free text and the start date is nullable, so a record
        /// flagged false may leave both empty.
        /// </summary>
        public bool UnderWarrantyOrAmc { get; set; }
        public string WarrantyOrAmcPeriod { get; set; }
        public DateTime? WarrantyOrAmcStartDate { get; set; }
        public string AssetCode { get; set; }
        public decimal? Price { get; set; }
        public string MachineName { get; set; }
    }
}
