/*
 * One purchase order line with no logic. It has four nullable item ids and an ItemTypeId, plus a
 * separate ItemId and ItemName that the producer fills.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class PurchaseOrderDetailDto
    {
        public int PurchaseDetailId { get; set; }
        public int PurchaseId { get; set; }
        public string PurchaseOrderNo { get; set; }
        public int ItemTypeId { get; set; }
        public int? ConsumableId { get; set; }
        public int? MachineId { get; set; }
        public int? AccessoryId { get; set; }
        public int? SparePartsId { get; set; }
        public int OrderedQuantity { get; set; }
        public decimal UnitRate { get; set; }
        public int UnitId { get; set; }
        public decimal TotalValue { get; set; }
        /// <summary>
        /// Nullable, while RemainingQuantity is a plain int. No code here computes
        /// RemainingQuantity from OrderedQuantity minus this value.
        /// </summary>
        public int? TotalReceivedQuantity { get; set; }
        public int ItemId { get; set; }
        public string ItemName { get; set; }
        public string UnitName { get; set; }
        public int RemainingQuantity { get; set; }
        public string ItemTypeName { get; set; }
        public DateTime? DateOfInstallation { get; set; }
    }
}
