/*
 * Records uniforms issued to an employee at a company, party, site and work order. The return date
 * and reason are nullable until a return is recorded. UniformIds and NoOfSets are strings, so
 * several ids and the set count are held as text.
 */
using System;

namespace TordaVan.Api.Models
{
    public class EmployeeUniformModel
    {
        public int EmployeeUniformId { get; set; }
        public int CompanyId { get; set; }
        public int PartyId { get; set; }
        public int SiteId { get; set; }
        public int WorkOrderId { get; set; }
        public int EmployeeId { get; set; }
        public string UniformIds { get; set; }
        public DateTime DateOfIssue { get; set; }

        public DateTime? DateOfReturn { get; set; }
        public string ReturnReason { get; set; }
        public int? UserId { get; set; }

        public string UniformName { get; set; }
        public string Gender { get; set; }
        public string NoOfSets { get; set; }
        public string Remarks { get; set; }
    }
}
