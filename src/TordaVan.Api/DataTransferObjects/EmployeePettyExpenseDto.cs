/*
 * Holds a petty expense as plain data: a header with employee, site, work order and travel date,
 * plus a DetailList of per-line cost rows.
 */
using System;

namespace TordaVan.Api.DataTransferObjects
{
    public class EmployeePettyExpenseDto
    {
        public int PettyExpenseId { get; set;}
        public int EmployeeId { get; set; }
        public int SiteId { get; set; }
        public int WorkOrderId { get; set; }
        public DateTime TravelDate { get; set; }
        /// <summary>
        /// Nullable, unlike the per-row TotalExpense; nothing here sums the rows into it.
        /// </summary>
        public decimal? TotalExpense { get; set; }
        /// <summary>
        /// The null! initializer only silences the nullable warning, so the value stays null until
        /// set.
        /// </summary>
        public string EmployeeName { get; set; } = null!;
        public string WorkOrderNo { get; set; } = null!;
        public string SiteName { get; set; } = null!;
        public List<EmployeePettyExpenseDetailDto> DetailList { get; set; } = null!;  
    }

    public class EmployeePettyExpenseDetailDto
    {
        public int PettyExpenseDetailId { get; set; }
        /// <summary>
        /// Not checked against the PettyExpenseId of the header holding this row.
        /// </summary>
        public int PettyExpenseId { get; set; }
        public string TravelFrom { get; set; }
        public string TravelTo { get; set; }
        public string ModeOfTravel { get; set; }
        public decimal Cost { get; set; }
        public string? MiscellaneousExpense { get; set; }
        public decimal? MiscellaneousCost { get; set; }
        public string AllowanceType { get; set; } = null!;
        /// <summary>
        /// Stored as given, not computed here from Cost and MiscellaneousCost.
        /// </summary>
        public decimal TotalExpense { get; set; }
    }
}
