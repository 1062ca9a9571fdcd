/*
 * Describes a spare part header for output. The ids of company, vendor, machine group, machine
 * type, machine and unit are each paired with a display name, and a DetailCount goes with them.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class SparePartsDto
    {
        public int SparePartsId { get; set; }
        public int CompanyId { get; set; }
        /// <summary>
        /// Every id here is a non-nullable int, so an unset id reads as zero rather than null.
        /// </summary>
        public int VendorId { get; set; }
        public int MachineGroupId { get; set; }
        public int MachineTypeId { get; set; }
        public int MachineId { get; set; }
        public string SparePartsName { get; set; }
        public string Manufacturer { get; set; }
        public int UnitId { get; set; }
        public string MachineGroupName { get; set; }
        public string MachineTypeName { get; set; }
        public string MachineName { get; set; }
        public string UnitName { get; set; }
        public string CompanyName { get; set; }
        public int DetailCount { get; set; }
        public string VendorName { get; set; }
    }
}
