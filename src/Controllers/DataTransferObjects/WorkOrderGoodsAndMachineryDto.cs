/*
 * Describes one goods or machinery line of a work order: item type and item, rate, quantity, unit,
 * amount and budget, machine and stock groups, an amendment flag and remarks, with names carried
 * beside the ids.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class WorkOrderGoodsAndMachineryDto
    {
        public int GoodsMachineryId { get; set; }
        public int WorkOrderId { get; set; }
        public int WorkOrderTypeId { get; set; }
        public string PayType { get; set; }
        /// <summary>
        /// ItemTypeId and ItemId are nullable while their name strings are not, so a line can carry
        /// names without ids.
        /// </summary>
        public int? ItemTypeId { get; set; }
        public string ItemTypeName { get; set; }
        public int? ItemId { get; set; }
        public string ItemName { get; set; }
        /// <summary>
        /// UnitRate, Quantity and Amount are stored independently; no calculation in this type ties
        /// Amount to rate times quantity.
        /// </summary>
        public decimal? UnitRate { get; set; }
        public int? Quantity { get; set; }
        public int? UnitOfMeasurementId { get; set; }
        public decimal? Amount { get; set; }
        public decimal? TotalBudget { get; set; }
        public string? WorkOrderTypeName { get; set; }
        public string? WorkOrderNo { get; set; }
        public string? UnitName { get; set; }
        /// <summary>
        /// IsAmendment defaults to false, so a line counts as original unless set.
        /// </summary>
        public bool IsAmendment { get; set; }
        public string? Remarks { get; set; }
        public decimal? LatestRate { get; set; }
        /// <summary>
        /// Machine group, machine type and stock group each come as a nullable id with its name.
        /// </summary>
        public int? MachineGroupId { get; set; }
        public string? MachineGroup { get; set; }
        public int? MachineTypeId { get; set; }
        public string? MachineType { get; set; }
        public int? StockGroupId { get; set; }
        public string? StockGroup { get; set; }
        public string? SiteName { get; set; }
    }
}
