/*
 * Holds three machine shapes: a detail row with serial, installation date, quantity, prices and
 * Amc and warranty periods; an older machine record with a warranty or Amc flag, period and start;
 * and a small id, name and unit price pair. The detail row links to a machine through MachineId.
 * Period boundaries are nullable DateTime pairs, so either end can be absent.
 */
using System;

namespace TordaVan.Api.Models
{
    public class MachineDetailModel
    {
        public int MachineDetailId { get; set; }
        public int MachineId { get; set; }
        public string MachineNo { get; set; } = null!;
        public string MachineSrlNo { get; set; } = null!;
        public DateTime? DateOfInstallation { get; set; }
        public int? Quantity { get; set; }
        public decimal Mrp { get; set; }
        public decimal PurchaseRate { get; set; }
        public DateTime? RateActiveDate { get; set; }
        /// <summary>
        /// Non-nullable, so it reads DateTime.MinValue if never set, unlike the nullable dates
        /// around it.
        /// </summary>
        public DateTime LatestUpdatedDate { get; set; }
        /// <summary>
        /// Free text rather than a flag, unlike the bool UnderWarrantyOrAmc in MachineModelOld.
        /// </summary>
        public string UnderAmcOrWarranty { get; set; } = null!;
        public DateTime? AmcFromDate { get; set; }
        public DateTime? AmcToDate { get; set; }
        public DateTime? WarrantyFromDate { get; set; }
        public DateTime? WarrantyToDate { get; set; }
        public int? UserId { get; set; }
    }
    public class MachineModelOld
    {
        public int MachineId { get; set; }
        public int MachineTypeId { get; set; }
        public string MachineName { get; set; } = null!;
        public string Manufacturer { get; set; } = null!;
        public string ModelNo { get; set; } = null!;
        public string MachineNo { get; set; } = null!;
        public DateTime? ManufacturedDate { get; set; }
        public decimal? UnitPrice { get; set; }
        public DateTime? PurchasedDate { get; set; }
        public DateTime? InstallationDate { get; set; }
        public bool UnderWarrantyOrAmc { get; set; }
        /// <summary>
        /// The period is text with no unit enforced, and only its start is a date, so no end date
        /// is stored.
        /// </summary>
        public string WarrantyOrAmcPeriod { get; set; } = null!;
        public DateTime? WarrantyOrAmcStartDate { get; set; }
        public string AssetCode { get; set; } = null!;
    }

    public class MachineDropdownModelOld
    {
        public int MachineId { get; set; }
        public string MachineName { get; set; } = null!;
        /// <summary>
        /// Non-nullable here, unlike the decimal? UnitPrice in MachineModelOld, so a missing price
        /// reads as 0.
        /// </summary>
        public decimal UnitPrice { get; set; }
    }
}
