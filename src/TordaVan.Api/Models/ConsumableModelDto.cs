/*
 * Holds a consumable record that keeps its latest rate, last price date, codes and percentage
 * fields directly on the item.
 */
using System.ComponentModel.DataAnnotations;

namespace TordaVan.Api.Models
{
    public class ConsumableModelOld
    {
        public int ConsumableId { get; set; }
        public int CompanyId { get; set; }
        public int ItemTypeId { get; set; }
        public string ConsumableName { get; set; } 
        public string? ConsumableDesc { get; set; }
        public int UnitOfMeasurementId { get; set; }
        public int? StockGroupId { get; set; }
        public decimal? LatestRate { get; set; }
        public DateTime? LastPriceUpdatedDate { get; set; }
        public int? HsnCode { get; set; }
        public int? SacCode { get; set; }
        /// <summary>
        /// GstApplicable is a plain bool, so it reads false when not set, while the percentage
        /// fields next to it stay null.
        /// </summary>
        public bool GstApplicable { get; set; }
        public decimal? RateOfDuty { get; set; }
        public decimal? CgstPercentage { get; set; }
        public decimal? IgstPercentage { get; set; }
        public decimal? SgstPercentage { get; set; }

    }
}
