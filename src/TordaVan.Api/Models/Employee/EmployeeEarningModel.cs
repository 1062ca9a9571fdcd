/*
 * Holds one employee's pay rates for a company from an effective date onward. BasicRate and
 * EffectiveDate are non-nullable. EndDate, the other rates and the work order, site and party
 * links are nullable and stay null when unset.
 */
using System;

namespace TordaVan.Api.Models
{
    public class EmployeeEarningModel
    {
        public int EarningId { get; set; }
        public int CompanyId { get; set; }
       public int EmployeeId { get; set; }

        public decimal BasicRate { get; set; }
        public decimal? DaRate { get; set; }
        public decimal? HraRate { get; set; }

        public DateTime EffectiveDate { get; set; }
        public DateTime? EndDate { get; set; }

        public decimal? BonusRate { get; set; }
        public decimal? BonusCapAmount { get; set; }
        public decimal? OvertimeRate { get; set; }

        public int? WorkOrderId { get; set; }
        public int? SiteId { get; set; }
        public int? PartyId { get; set; }
    }
}
