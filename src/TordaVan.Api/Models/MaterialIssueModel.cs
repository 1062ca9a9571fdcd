/*
 * Represents one material issue against a requisition: a header with number, date and
 * RequisitionId, and an optional list of rows that each carry item ids, rate, amount and the
 * quantity issued in that row.
 */
using System;
using System.Collections.Generic;

namespace TordaVan.Api.Models
{
    public class MaterialIssueModel
    {
        public int IssueId { get; set; }
        public string IssueNo { get; set; } = null!;
        public DateTime IssueDate { get; set; }
        public int RequisitionId { get; set; }
        /// <summary>
        /// Nullable, so a header with no rows may carry null rather than an empty list.
        /// </summary>
        public  List<MaterialIssueDetailModel>? DetailList { get; set; }
    }
    
    public class MaterialIssueDetailModel
    {
        public int IssueDetailId { get; set; }
        public int IssueId { get; set; }
        public int ItemTypeId { get; set; }
        public int? ConsumableId { get; set; }
        public int? MachineId { get; set; }
        public int? AccessoryId { get; set; }
        public int? SparePartsId { get; set; }
        public int? RequiredQuantity { get; set; }
        public int? UnitOfMeasurementId { get; set; }
        public decimal? UnitRate { get; set; }
        public decimal Amount { get; set; }
        /// <summary>
        /// A plain int, so a row built without it issues 0.
        /// </summary>
        public int IndividualIssuedQuantity { get; set; }
    }
}
