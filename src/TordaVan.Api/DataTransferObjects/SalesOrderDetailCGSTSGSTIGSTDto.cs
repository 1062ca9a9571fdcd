/*
 * One sales order line with its tax amounts and the acting user id. Four nullable item ids sit
 * beside ItemTypeId. All amounts are plain decimals, and nothing here computes TotalValue or the
 * tax amounts.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class SalesOrderDetailCGSTSGSTIGSTDto
    {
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
        public decimal CgstAmount { get; set; }
        public decimal SgstAmount { get; set; }
        public decimal IgstAmount { get; set; }
        public int UserId { get; set; }
    }
}
