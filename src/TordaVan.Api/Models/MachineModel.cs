/*
 * Describes a machine by company, vendor, unit, group and type ids, manufacturer, number and
 * serial number, and a lighter selection shape that adds MRP, purchase rate and unit name.
 */
namespace TordaVan.Api.Models
{
    public class MachineModel
    {
        public int MachineId { get; set; }
        public int CompanyId { get; set; }
        public int VendorId { get; set; }
        public int UnitId { get; set; }
        public int MachineGroupId { get; set; }
        public int MachineTypeId { get; set; }
        public string Manufacturer { get; set; } = null!;
        public string MachineNo { get; set; } = null!;
        public string MachineSrlNo { get; set; } = null!;
        public int? UserId { get; set; }
    }

    public class MachineDropdownModel
    {
        public int MachineId { get; set; }
        public string MachineName { get; set; } = null!;
        /// <summary>
        /// Mrp is nullable but PurchaseRate is not, so a missing purchase rate reads as 0 while a
        /// missing Mrp reads as null.
        /// </summary>
        public decimal? Mrp { get; set; }
        public decimal PurchaseRate { get; set; }
        public string UnitName { get; set; } = null!;
        public int UnitId { get; set; }
    }
}
