/*
 * Plain data holder with no logic; every property is a public getter and setter, and most are
 * nullable, so a line can leave out whatever does not apply to it.
 */
namespace TordaVan.Api.Models
{
    public class WorkOrderGoodsAndMachineryModel
    {
        /// <summary>
        /// The two ids are non-nullable ints, so they read 0 when unset.
        /// </summary>
        public int GoodsMachineryId { get; set; }
        public int WorkOrderId { get; set; }
        public int WorkOrderTypeId { get; set; }
        public string? PayType { get; set; }
        public int? ItemTypeId { get; set; }
        public int? ConsumableId { get; set; }
        public int? MachineId { get; set; }
        public int? SparePartsId { get; set; }
        public int? AccessoryId { get; set; }
        /// <summary>
        /// Nothing here ties Amount to UnitRate times Quantity; whoever fills the object sets each
        /// figure.
        /// </summary>
        public decimal? UnitRate { get; set; }
        public int? Quantity { get; set; }
        public int? UnitOfMeasurementId { get; set; }
        public decimal? Amount { get; set; }
        public decimal? TotalBudget { get; set; }
        public decimal? AmendmentTotalBudget { get; set; }
        /// <summary>
        /// IsAmendment is a plain bool, so it reads false when unset.
        /// </summary>
        public bool IsAmendment { get; set; }
        public string? Remarks { get; set; }
        public decimal? LatestRate { get; set; }
        public int? MachineGroupId { get; set; }
        public int? MachineTypeId { get; set; }
        public int? StockGroupId { get; set; }
        public int? UserId { get; set; }
    }
}
