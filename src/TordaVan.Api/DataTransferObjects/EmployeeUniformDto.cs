/*
 * Records uniforms issued to one employee at a company, party, site and work order, plus an
 * optional return.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class EmployeeUniformDto
    {
        public int EmployeeUniformId { get; set; }

        public int CompanyId { get; set; }

        public int PartyId { get; set; }

        public int SiteId { get; set; }

        public int WorkOrderId { get; set; }

        public int EmployeeId { get; set; }

        /// <summary>
        /// A single string despite the plural name; this class does not split or parse it.
        /// </summary>
        public string? UniformIds { get; set; }

        /// <summary>
        /// Non-nullable, so an unset issue date reads as DateTime.MinValue, while DateOfReturn
        /// stays null until given.
        /// </summary>
        public DateTime DateOfIssue { get; set; }

        public DateTime? DateOfReturn { get; set; }

        public string? ReturnReason { get; set; }

        public string? UniformName { get; set; }

        public string? CompanyName { get; set; }

        public string? PartyName { get; set; }

        public string? SiteName { get; set; }

        public string? WorkOrderNo { get; set; }

        public string? EmployeeName { get; set; }

        public string? DateOfIssueString { get; set; }

        public string? DateOfReturnString { get; set; }

        public string NoOfSets { get; set; }
        public string Remarks { get; set; }

    }
}
