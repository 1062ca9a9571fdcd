/*
 * One line of a requisition: the item asked for, how much, at what rate, and how much has been
 * issued.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class MaterialAndMachineRequisitionDetailDto
    {
        public int RequisitionDetailId { get; set; }

        public int RequisitionId { get; set; }

        /// <summary>
        /// Separate nullable ids for consumable, machine, accessory and spare part sit beside a
        /// general ItemId and ItemTypeId; nothing here says which is set.
        /// </summary>
        public int? ItemTypeId { get; set; }

        public int? ConsumableId { get; set; }

        public int? MachineId { get; set; }

        public int? AccessoryId { get; set; }

        public int? SparePartsId { get; set; }

        public int? RequiredQuantity { get; set; }

        public int? UnitOfMeasurementId { get; set; }

        public decimal? UnitRate { get; set; }

        public decimal? Amount { get; set; }

        public int? TotalIssuedQuantity { get; set; }

        public string? ItemTypeName { get; set; }

        public string? UnitName { get; set; }

        public int ItemId { get; set; }

        public string? ItemName { get; set; }

        public int? RemainingQuantity { get; set; }

        public int CompanyId { get; set; }

        /// <summary>
        /// The same four names appear on MaterialAndMachineRequisitionDto; nothing links the
        /// values.
        /// </summary>
        public decimal? GoodsAmount { get; set; }
        public decimal? GoodsBudget { get; set; }
        public decimal? MachineryAmount { get; set; }
        public decimal? MachineryBudget { get; set; }
    }
}
