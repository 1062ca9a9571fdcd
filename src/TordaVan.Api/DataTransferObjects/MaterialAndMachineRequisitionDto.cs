/*
 * Header of a material and machine requisition for a company, party, site and work order, with its
 * number, date string, budgets and close flag.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class MaterialAndMachineRequisitionDto
    {
        public int RequisitionId { get; set; }

        public int CompanyId { get; set; }

        public int PartyId { get; set; }
        
        public int SiteId { get; set; }

        public int WorkOrderId { get; set; }

        public string RequisitionNo { get; set; } = null!;

        public string? RequisitionDateString { get; set; }

        /// <summary>
        /// Set on its own; the class does not add GoodsBudget and MachineryBudget to get it.
        /// </summary>
        public decimal? TotalBudget { get; set; }

        public decimal? GoodsBudget { get; set; }

        public decimal? MachineryBudget { get; set; }

        public bool? RequisitionClose { get; set; }

        public string? CompanyName { get; set; }

        public string? PartyName { get; set; }

        public string? SiteName { get; set; }

        public string? WorkOrderNo { get; set; }

        public decimal? GoodsAmount { get; set; }
        public decimal? MachineryAmount { get; set; }
    }
}
