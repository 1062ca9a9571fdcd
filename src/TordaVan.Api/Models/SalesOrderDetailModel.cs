namespace TordaVan.Api.Models
{
    /// <summary>
    /// One line of a sales order, shaped like the invoice line. It has an item type with four
    /// optional item ids, quantity, rate, unit and total, plus a nullable total issued quantity and
    /// a UserId.
    /// </summary>
    public class SalesOrderDetailModel
    {
        public int SalesDetailId { get; set; }
        public int SalesOrderId { get; set; }
        public int ItemTypeId { get; set; }
        public int? ConsumableId { get; set; }
        public int? MachineId { get; set; }
        public int? AccessoryId { get; set; }
        public int? SparePartsId { get; set; }
        public int OrderedQuantity { get; set; }
        public decimal UnitRate { get; set; }
        public int UnitId { get; set; }
        public decimal TotalValue { get; set; }
        public int? TotalIssuedQuantity { get; set; }
        public int UserId { get; set; }
    }
}
