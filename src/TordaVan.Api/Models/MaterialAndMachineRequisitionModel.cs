/*
 * Represents a requisition as a header with company, party, site, work order, number, date,
 * budgets and a close flag, and a list of detail rows. Each row names its item through separate
 * nullable consumable, machine, accessory and spare part ids, with quantity, unit, rates and
 * amount. Rows point back through RequisitionId and carry their own goods and machinery amount and
 * budget fields. No totals are computed here.
 */
using System;
using System.Collections.Generic;

namespace TordaVan.Api.Models
{
    public class MaterialAndMachineRequisitionModel
    {
        public int RequisitionId { get; set; }
        public int CompanyId { get; set; }
        public int PartyId { get; set; }
        public int SiteId { get; set; }
        public int WorkOrderId { get; set; }
        public string RequisitionNo { get; set; } = null!;
        public DateTime RequisitionDate { get; set; }
        public decimal? TotalBudget { get; set; }
        public decimal? GoodsBudget { get; set; }
        public decimal? MachineryBudget { get; set; }
        /// <summary>
        /// bool? allows three states: true, false and null when never set.
        /// </summary>
        public bool? RequisitionClose { get; set; }
        public int? UserId { get; set; }
        /// <summary>
        /// Has no initializer, so it is null until assigned.
        /// </summary>
        public List<MaterialAndMachineRequisitionDetailModel> DetailList { get; set; }
    }

    public class MaterialAndMachineRequisitionDetailModel
    {
        public int RequisitionDetailId { get; set; }
        public int RequisitionId { get; set; }
        public int? ItemTypeId { get; set; }
        public int? ConsumableId { get; set; }
        public int? MachineId { get; set; }
        public int? AccessoryId { get; set; }
        public int? SparePartsId { get; set; }
        public int? RequiredQuantity { get; set; }
        public int? UnitOfMeasurementId { get; set; }
        public decimal? UnitRate { get; set; }
        /// <summary>
        /// Stored, not computed: nothing here multiplies RequiredQuantity by UnitRate, so 4 at
        /// 25.50 gives 102.00 only if the caller sets it.
        /// </summary>
        public decimal? Amount { get; set; }
        /// <summary>
        /// Sits beside RequiredQuantity with no check tying the two together.
        /// </summary>
        public int? TotalIssuedQuantity { get; set; }
        public int? MachineGroupId { get; set; }
        public int? MachineTypeId { get; set; }
        public int? StockGroupId { get; set; }
        public decimal? LatestRate { get; set; }
        public decimal? PurchaseRate { get; set; }
        public int CompanyId { get; set; }
        public decimal? GoodsAmount { get; set; }
        public decimal? GoodsBudget { get; set; }
        public decimal? MachineryAmount { get; set; }
        public decimal? MachineryBudget { get; set; }
        public int? UserId { get; set; }
    }
}
