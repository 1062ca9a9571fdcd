/*
 * Pairs a requisition's id with its requisition number for selection lists.
 */
namespace TordaVan.Api.Models
{
    public class MaterialAndMachineRequisitionDropdownModel
    {
        public int RequisitionId { get; set; }
        public string RequisitionNo { get; set; } = null!;
    }
}
