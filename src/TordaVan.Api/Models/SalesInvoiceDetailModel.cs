namespace TordaVan.Api.Models
{
    /// <summary>
    /// One line of a sales invoice. It has an item type with optional consumable, machine,
    /// accessory or spare part ids, plus ordered quantity, unit rate, unit and total, and this
    /// line's own issued quantity and amount.
    /// </summary>
    public class SalesInvoiceDetailModel
    {
        public int SalesInvoiceDetailId { get; set; }
        public int SalesInvoiceId { get; set; }
        public int ItemTypeId { get; set; }
        public int? ConsumableId { get; set; }
        public int? MachineId { get; set; }
        public int? AccessoryId { get; set; }
        public int? SparePartsId { get; set; }
        public int OrderedQuantity { get; set; }
        public decimal UnitRate { get; set; }
        public int UnitId { get; set; }
        public decimal TotalValue { get; set; }
        public int IndividualIssuedQuantity { get; set; }
        public decimal IndividualItemAmount { get; set; }
    }
}
