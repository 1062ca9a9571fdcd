/*
 * Defines a machine group with name, description and optional user id, plus a selection pair that
 * shows MachineGroupDesc, not the name.
 */
namespace TordaVan.Api.Models
{
    public class MachineGroupModel
    {
        public int MachineGroupId { get; set; }
        public string MachineGroupName { get; set; } = null!;
        public string MachineGroupDesc { get; set; } = null!;
        public int? UserId { get; set; }
    }

    public class MachineGroupDropDownModel
    {
        public int MachineGroupId { get; set; }
        public string MachineGroupDesc { get; set; } = null!;
    }
}
