/*
 * Describes one promotion of an employee from an old designation to a new one, pairing each id
 * with a display name and keeping the promotion date as a string.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class EmployeePromotionDto
    {
        public int PromotionId { get; set; }

        public int CompanyId { get; set; }
        public int SiteId { get; set; }
        public int WorkOrderId { get; set; }
        public int EmployeeId { get; set; }
        public int OldDesignationId { get; set; }
        public int NewDesignationId { get; set; }
        public string PromotionDateString { get; set; }
        public string Remarks { get; set; }
        public string CompanyName { get; set; }
        public string SiteName { get; set; }
        public string WorkOrderNo { get; set; }
        public string EmployeeName { get; set; }
        public string OldDesignationName { get; set; }
        public string NewDesignationName { get; set; }
        /// <summary>
        /// The only property marked nullable here; the other strings are declared without '?'.
        /// </summary>
        public string? PartyName { get; set; }  

    }
}
