/*
 * One row of a requisition list for a work order. It holds an item or machine line with rates,
 * required quantity, unit and amount, plus budget totals split into goods and machineries, and a
 * count of detail rows.
 */
namespace TordaVan.Api.Models
{
    public class MaterialAndMachineRequisitionListModel
    {
        public int WorkOrderId { get; set; }
        public int WorkOrderTypeId { get; set; }
        public string? WorkOrderTypeName { get; set; }
        /// <summary>
        /// The item fields and MachineId are all nullable, so a row may leave either the item side
        /// or the machine side null.
        /// </summary>
        public int? ItemTypeId { get; set; }
        public string? ItemTypeName { get; set; }
        public int? ItemId { get; set; }
        public string? ItemName { get; set; }
        public int? MachineId { get; set; }
        public decimal? UnitRate { get; set; }
        public int? RequiredQuantity { get; set; }
        public int? UnitOfMeasurementId { get; set; }
        public string? UnitName { get; set; }
        public decimal? Amount { get; set; }
        public decimal? LatestRate { get; set; }
        public decimal? PurchaseRate { get; set; }
        public decimal? TotalBudget { get; set; }
        public decimal? GoodsTotalBudget { get; set; }
        public decimal? MachineriesTotalBudget { get; set; }
        public string? RequisitionNo { get; set; }
        public int DetailsCount { get; set; }
    }
}
