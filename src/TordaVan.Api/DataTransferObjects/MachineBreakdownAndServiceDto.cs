/*
 * A complaint raised against one machine at a site and its service visit: what went wrong, when it
 * was received and attended, who attended and whether it was resolved.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class MachineBreakdownAndServiceDto
    {

        public int BreakdownAndServiceId { get; set; }
        public int CompanyId { get; set; }

        public int PartyId { get; set; }

        public int SiteId { get; set; }

        public int MachineTypeId { get; set; }


        public int MachineGroupId { get; set; }

        public int MachineId { get; set; }

        public string? NatureOfComplaint { get; set; }

        public DateTime? ComplaintReceivedDate { get; set; }

        public DateTime? AttendedDate { get; set; }

        public string? EngineerName { get; set; }

        public string? Remarks { get; set; }
        /// <summary>
        /// Nullable bool, so an entry may carry no resolve state at all, distinct from false.
        /// </summary>
        public bool? ResolveStatus { get; set; }

        public int? UserId { get; set; }

        #region Extra
        /// <summary>
        /// Display names and date strings that sit beside the ids above, grouped by the region
        /// marker.
        /// </summary>
        public string? CompanyName { get; set; }

        public string? PartyName { get; set; }

        public string? SiteName { get; set; }
        public string? MachineGroupName { get; set; }

        public string? MachineTypeName { get; set; }

        public string? MachineName { get; set; }

        public string? UserName { get; set; }
        public string AttendedDateString { get; set; }

        public string ComplaintReceivedDateString { get; set; }


        #endregion
    }
}
