/*
 * Mutable property bag with no logic. Every id is a non-nullable int that reads 0 when unset, and
 * each string given null! still holds null at runtime until something assigns it.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class AccessoriesDto
    {
        public int AccessoryId { get; set; }
        public int CompanyId { get; set; }
        public int VendorId { get; set; }
        public int MachineGroupId { get; set; }
        public int MachineTypeId { get; set; }
        public int MachineId { get; set; }
        public string AccessoryName { get; set; } = null!;
        public string Manufacturer { get; set; } = null!;
        public int UnitId { get; set; }
        public string MachineGroupName { get; set; } = null!;
        public string MachineTypeName { get; set; } = null!;
        public string MachineName { get; set; } = null!;
        public string UnitName { get; set; } = null!;
        public string CompanyName { get; set; } = null!;
        /// <summary>
        /// A plain int with no collection behind it in this class; whoever fills the object sets
        /// it.
        /// </summary>
        public int DetailCount { get; set; }
        public string VendorName { get; set; } = null!;
    }
}
