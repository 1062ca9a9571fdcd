/*
 * Describes one machine under a machine type, with maker, model, machine number, price, dates and
 * warranty or AMC details.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class MachineDtoOld
    {
        public int MachineId { get; set; }

        public int MachineTypeId { get; set; }

        /// <summary>
        /// The null! initialiser lets the non-nullable declaration compile without a warning; the
        /// property still holds null until set.
        /// </summary>
        public string MachineName { get; set; } = null!;

        public string? Manufacturer { get; set; }

        public string? ModelNo { get; set; }

        public string? MachineNo { get; set; }

        public DateTime? ManufacturedDate { get; set; }

        public decimal? UnitPrice { get; set; }

        public DateTime? PurchasedDate { get; set; }

        public DateTime? InstallationDate { get; set; }

        public bool UnderWarrantyOrAmc { get; set; }

        public string? WarrantyOrAmcPeriod { get; set; }

        public DateTime? WarrantyOrAmcStartDate { get; set; }

        public string? AssetCode { get; set; }

        public string? MachineTypeName { get; set; }
    }
}
