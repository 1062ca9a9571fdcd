/*
 * Describes an accessory master record, linking it by id to a company, vendor, machine group,
 * machine type, machine and unit; only Manufacturer and UserId are declared nullable.
 */
using System.ComponentModel.DataAnnotations;

namespace TordaVan.Api.Models
{
    public class AccessoriesModel
    {

        public int AccessoryId { get; set; }
        public int CompanyId { get; set; }
        public int VendorId { get; set; }
        public int MachineGroupId { get; set; }
        public int MachineTypeId { get; set; }
        public int MachineId { get; set; }
        public string AccessoryName { get; set; }
        public string? Manufacturer { get; set; }
        public int UnitId { get; set; }
        public int? UserId { get; set; }

    }

}
