/*
 * One line of a material issue: the item, its type and unit, the quantity issued and the amounts.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class MaterialIssueDetailDto
    {
        public int IssueDetailId { get; set; }

        public int IssueId { get; set; }

        public int ItemTypeId { get; set; }

        public int? RequiredQuantity { get; set; }

        public int? UnitOfMeasurementId { get; set; }

        public decimal? UnitRate { get; set; }

        /// <summary>
        /// Amount and ItemAmount are separate decimals with no rule here tying them to UnitRate or
        /// the quantity.
        /// </summary>
        public decimal Amount { get; set; }

        public int IndividualIssuedQuantity { get; set; }

        public string? ItemTypeName { get; set; }

        public string? UnitName { get; set; }

        public int ItemId { get; set; }

        public string? ItemName { get; set; }

        public decimal ItemAmount { get; set; }
    }
}
