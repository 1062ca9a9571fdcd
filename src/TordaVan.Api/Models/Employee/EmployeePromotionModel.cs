/*
 * Records a designation change for an employee at a company, site, work order and party, keeping
 * both the old and the new designation ids. PromotionDate and UserId are nullable and stay null
 * when they are not supplied.
 */
using System;
using System.ComponentModel.DataAnnotations;
namespace TordaVan.Api.Models
{
   public class EmployeePromotionModel
    {
        public int PromotionId { get; set; }
        public int CompanyId { get; set; }
        public int SiteId { get; set; }
        public int WorkOrderId { get; set; }
        public int EmployeeId { get; set; }
        public int OldDesignationId { get; set; }
        public int NewDesignationId { get; set; }
        public DateTime? PromotionDate { get; set; }
        public string Remarks { get; set; }
        public int PartyId { get; set; }
        public int? UserId { get; set; }
    }
}
