/*
 * Holds a fine or damage charged to an employee at a party, site and work order, with its amount,
 * number of installments and realisation date. RemainingAmount is nullable and is stored as given
 * rather than computed here. Type is a free string, and no set of values is fixed for it here.
 */
using System;

namespace TordaVan.Api.Models
{
    public class EmployeeFineAndDamageModel
    {
        public int FineAndDamageId { get; set; }
        public int PartyId { get; set; }
        public int SiteId { get; set; }
        public int WorkOrderId { get; set; }
        public int EmployeeId { get; set; }

        public string Activity { get; set; }
        public string ReasonGiven { get; set; }
        public string Reason { get; set; }

        public string PersonName { get; set; }
        public decimal FineAndDamageAmount { get; set; }
        public int NoOfInstallments { get; set; }
        public DateTime FineAndDamageRealisationDate { get; set; }
        public string Remarks { get; set; }
        public decimal? RemainingAmount { get; set; }

        public string Type { get; set; }
    }
}
