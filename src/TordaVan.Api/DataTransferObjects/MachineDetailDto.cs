/*
 * Purchase and cover details for one machine: quantity, prices, and installation, rate, AMC and
 * warranty dates kept as strings.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class MachineDetailDto
    {
        public int MachineDetailId { get; set; }

        public int MachineId { get; set; }

        public string? DateOfInstallationString { get; set; }

        public int? Quantity { get; set; }

        public decimal Mrp { get; set; }

        public decimal PurchaseRate { get; set; }

        public string? RateActiveDateString { get; set; }

        public string? LatestUpdatedDateString { get; set; }

        /// <summary>
        /// A free string; nothing here ties it to which of the Amc* or Warranty* date pairs is
        /// filled.
        /// </summary>
        public string? UnderAmcOrWarranty { get; set; }

        public string? AmcFromDateString { get; set; }

        public string? AmcToDateString { get; set; }

        public string? WarrantyFromDateString { get; set; }

        public string? WarrantyToDateString { get; set; }

        public string? MachineName { get; set; }
    }
}
