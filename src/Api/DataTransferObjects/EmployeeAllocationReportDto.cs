/*
 * Holds one employee allocation row for reports: ids, shift, the date range both as DateTime and
 * as strings, and joined names. The fields match EmployeeAllocationDto apart from
 * EmployeeSelectionOption and UserId, which this type does not have.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class EmployeeAllocationReportDto
    {
        public int CompanyId { get; set; }
        public int AllocationId { get; set; }
        public int EmployeeId { get; set; }
        public int SiteId { get; set; }
        /// <summary>
        /// FromDate defaults to DateTime.MinValue, while ToDate is nullable. The string copies
        /// below are filled separately, so the two forms are not tied together here.
        /// </summary>
        public DateTime FromDate { get; set; }
        public DateTime? ToDate { get; set; }
        public int WorkOrderId { get; set; }
        public string? Shift { get; set; }
        public string? FromDateString { get; set; }
        public string? ToDateString { get; set; }
        public string? EmployeeName { get; set; }
        public string? SiteName { get; set; }
        public string? WorkOrderNo { get; set; }
        public string? PartyName { get; set; }
        public string? CompanyName { get; set; }
        /// <summary>
        /// NumberOfEmployees is a plain int and reads 0 unless it is filled.
        /// </summary>
        public int NumberOfEmployees { get; set; }
        public int DesignationId { get; set; }
        public string? DesignationName { get; set; }
        /// <summary>
        /// The status, joining date and transfer fields are all nullable strings, so a row can
        /// leave any of them null.
        /// </summary>
        public string? EmployeeStatus { get; set; }
        public string? DateOfJoiningString { get; set; }
        public string? TransferFromSite { get; set; }
        public string? TransferToSite { get; set; }
        public string? TransferDateString { get; set; }
    }
}
