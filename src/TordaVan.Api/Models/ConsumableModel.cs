/*
 * Groups three consumable shapes: the master record linked to company, vendor, stock group and
 * unit; a selection shape with prices and unit name; and per-rate detail entries tied back by
 * ConsumableId.
 */
using System.ComponentModel.DataAnnotations;


namespace TordaVan.Api.Models
{
    public class ConsumableModel
    {
        public int ConsumableId { get; set; }
        public int CompanyId { get; set; }
        public int VendorId { get; set; }
        public int StockGroupId { get; set; }
        public string ConsumableName { get; set; } 
        public int UnitId { get; set; }
        /// <summary>
        /// HsnCode is an int, so any leading zeros in a code are not kept.
        /// </summary>
        public int? HsnCode { get; set; }
        public int? UserId { get; set; }

    }

    public class ConsumableModelForDdl
    {
        public int ConsumableId { get; set; }
        public string ConsumableName { get; set; }
        public decimal? Mrp { get; set; }
        public decimal PurchaseRate { get; set; }
        public int UnitId { get; set; }
        public string UnitName { get; set; }
    }

    public class ConsumableDetailModel
    {
        public int ConsumableDetailId { get; set; }
        public int ConsumableId { get; set; }
        public int? Quantity { get; set; }
        /// <summary>
        /// Unlike the accessory detail shape, Mrp here is nullable.
        /// </summary>
        public decimal? Mrp { get; set; }
        public decimal PurchaseRate { get; set; }
        public DateTime RateActiveDate { get; set; }
        public DateTime LatestUpdatedDate { get; set; }  
        public int? UserId { get; set; }
    }
}
