/*
 * Defines a machine type under a machine group, with a reduced id-and-name pair for selection
 * lists.
 */
namespace TordaVan.Api.Models
{
    public class MachineTypeModel
    {
        public int MachineTypeId { get; set; }
        public int MachineGroupId { get; set; }
        public string MachineTypeName { get; set; } = null!;
        public int? UserId { get; set; }
    }
    public class MachineTypeDropDownModel
    {
        public int MachineTypeId { get; set; }
        public string MachineTypeName { get; set; } = null!;
    }
}
