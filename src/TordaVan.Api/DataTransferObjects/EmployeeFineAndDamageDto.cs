/*
 * Records a fine or damage charge against an employee at a party, site and work order. It holds
 * the amount, the number of installments, a realisation date as text, an optional remaining amount
 * and display names.
 */
using System;

namespace TordaVan.Api.DataTransferObjects
{
    public  class EmployeeFineAndDamageDto
    {
        public int FineAndDamageId {  get; set; }
        public int PartyId { get; set; }
        public int SiteId { get; set; }
        public int WorkOrderId { get; set; }
        public int EmployeeId {  get; set; }
        public string Activity {  get; set; }
        public string ReasonGiven { get; set; }
        public string? Reason { get; set; }
        public string? PersonName { get; set; }
        public decimal FineAndDamageAmount { get; set; }
        public int NoOfInstallments { get; set; }
        public string FineAndDamageRealisationDateString { get; set; }
        public string? Remarks { get; set; }
        /// <summary>
        /// RemainingAmount is a separate decimal?; nothing here derives it from FineAndDamageAmount
        /// or NoOfInstallments.
        /// </summary>
        public decimal? RemainingAmount { get; set; }
        public string? Type { get; set; } 
        public string PartyName { get; set; } = null!;
        public string SiteName { get; set; } = null!;
        public string WorkOrderNo { get; set; } = null!;
        public string EmployeeName { get; set; } = null!;
    }
}
