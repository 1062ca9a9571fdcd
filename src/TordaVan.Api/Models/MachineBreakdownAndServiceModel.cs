/*
 * Records a complaint against a machine: ids for company, party, site, user, machine type, group
 * and machine, when it was received and attended, the engineer, remarks and resolve status, plus
 * display names for party, site, group, type and machine number.
 */
using System;

namespace TordaVan.Api.Models
{
    public class MachineBreakdownAndServiceModel
    {
        public int BreakdownAndServiceId { get; set; }
        public int? CompanyId { get; set; }
        public int? PartyId { get; set; }
        public int? SiteId { get; set; }
        public int? UserId { get; set; }
        public int? MachineTypeId { get; set; }
        public int? MachineGroupId { get; set; }
        public int? MachineId { get; set; }
        public string? NatureOfComplaint { get; set; } = null!;
        public DateTime? ComplaintReceivedDate { get; set; }
        public DateTime? AttendedDate { get; set; }
        public string? EngineerName { get; set; } = null!;
        public string? Remarks { get; set; } = null!;
        /// <summary>
        /// A plain bool, so a record built without it reads as not resolved.
        /// </summary>
        public bool ResolveStatus { get; set; }
        public string? PartyName { get; set; } = null!;
        public string? SiteName { get; set; } = null!;
        public string? MachineGroupDesc { get; set; } = null!;
        public string? MachineTypeName { get; set; } = null!;
        public string? MachineNo { get; set; } = null!;
    }
}
