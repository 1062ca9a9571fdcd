/*
 * Pairs a machine's id with its machine number text.
 */
namespace TordaVan.Api.Models
{
    public class SiteMachineModel
    {
        public int MachineId { get; set; }
        public string MachineNo { get; set; }
    }
}
