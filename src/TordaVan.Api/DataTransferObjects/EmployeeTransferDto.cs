/*
 * Records moving an employee from one site and work order to another, with ids for both ends and
 * the matching display names.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class EmployeeTransferDto
    {
        public int TransferId { get; set; }
        public int CompanyId { get; set; }

        public int TransferFromSiteId { get; set; }

        public int OldWorkOrderId { get; set; }

        /// <summary>
        /// The two designation ids are nullable while the site and work order ids are not, so a
        /// transfer can be carried with no designation on either side, but an unset site id reads
        /// 0.
        /// </summary>
        public int? OldDesignationId { get; set; }

        public int TransferToSiteId { get; set; }

        public int NewWorkOrderId { get; set; }

        public int EmployeeId { get; set; }

        public int? NewDesignationId { get; set; }

        public string? TransferDateString { get; set; }

        public string? OperationStatus { get; set; }

        public string? Narration { get; set; }

        public string? FromSite { get; set; }

        public string? ToSite { get; set; }

        public string? FromWorkOrderNo { get; set; }

        public string? ToWorkOrderNo { get; set; }

        public string? EmployeeName { get; set; }

        public string? FromPartyName { get; set; }

        public string? ToPartyName { get; set; }

        public string? CompanyName { get; set; }

        public string? OldDesignationName { get; set; }

        public string? NewDesignationName { get; set; }
    }
}
