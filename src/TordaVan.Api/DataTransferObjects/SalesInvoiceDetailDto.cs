/*
 * One sales invoice line with no logic. It keeps the ordered quantity, rate and total beside an
 * issued quantity and an item amount, and no code ties TotalValue to quantity times rate.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class SalesInvoiceDetailDto
    {
        public int SalesInvoiceDetailId { get; set; }
        public int SalesInvoiceId { get; set; }
        public int ItemTypeId { get; set; }
        public int OrderedQuantity { get; set; }
        public decimal UnitRate { get; set; }
        public int UnitId { get; set; }
        public decimal TotalValue { get; set; }
        public int IndividualIssuedQuantity { get; set; }
        public decimal IndividualItemAmount { get; set; }
        public int ItemId { get; set; }
        public string ItemTypeName { get; set; }
        public string ItemName { get; set; }
        public string UnitName { get; set; }
    }
}
