/*
 * Names a machine type within a machine group, carrying the group's name and description alongside
 * its id.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class MachineTypeDto
    {
        public int MachineTypeId { get; set; }

        public int MachineGroupId { get; set; }

        public string? MachineTypeName { get; set; }

        public string? MachineGroupName { get; set; }

        public string? MachineGroupDesc { get; set; }
    }
}
