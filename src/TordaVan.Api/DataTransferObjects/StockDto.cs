/*
 * Describes one stock item for a financial year. It holds opening stock and optional received,
 * issued and closing figures, pairs each foreign id with its display name, and gives the
 * carry-forward date as text.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class StockDto
    {
        public int CompanyId { get; set; }
        public int StockId { get; set; }
        public int FinancialYearId { get; set; }
        public int? StockGroupId { get; set; }
        public int? ItemTypeId { get; set; }
        /// <summary>
        /// OpeningStock is a required decimal, while the three movement figures are nullable, so a
        /// missing value stays null instead of zero.
        /// </summary>
        public decimal OpeningStock { get; set; }
        public int UnitId { get; set; }
        public decimal? MaterialReceived { get; set; }
        public decimal? MaterialIssue { get; set; }
        public decimal? ClosingStock { get; set; }
        public string ItemTypeName { get; set; }
        public string StockGroupName { get; set; }
        public string UnitName { get; set; }
        public int ItemId { get; set; }
        public string ItemName { get; set; }
        public string FinancialYear { get; set; }
        public int? MachineGroupId { get; set; }
        public string MachineGroup { get; set; }
        public int? MachineTypeId { get; set; }
        public string MachineType { get; set; }
        public string CompanyName { get; set; }
        /// <summary>
        /// This is a string here, unlike the DateTime of the same name in StockCarryForwardModel.
        /// </summary>
        public string CarryForwardDate { get; set; }
    }
}
