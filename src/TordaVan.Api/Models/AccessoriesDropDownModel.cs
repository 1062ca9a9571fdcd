/*
 * Pairs an accessory id and name with its prices and unit for list selection; Mrp may be null,
 * PurchaseRate cannot.
 */
using System.ComponentModel.DataAnnotations;

namespace TordaVan.Api.Models
{
    public class AccessoriesDropDownModel
    {
        public int AccessoryId { get; set; }
        public string AccessoryName { get; set; }
        public decimal? Mrp { get; set; }
        public decimal PurchaseRate { get; set; }
        public int UnitId { get; set; }
        public string UnitName { get; set; }
    }
}
