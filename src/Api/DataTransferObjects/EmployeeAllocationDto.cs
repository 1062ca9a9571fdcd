namespace TordaVan.Api.DataTransferObjects
{
    /// <summary>
    /// DTO for Get operations - contains employee name for display
    /// </summary>
    public class EmployeeAllocationDto
    {
        public int AllocationId { get; set; }
        public int CompanyId { get; set; }
        public int EmployeeId { get; set; }
        public int SiteId { get; set; }
        public int DesignationId { get; set; }
        public int WorkOrderId { get; set; }
        public string? Shift { get; set; }
        public DateTime FromDate { get; set; }
        public DateTime? ToDate { get; set; } // nullable for optional ToDate
        public string? EmployeeName { get; set; } // Populated from join with tblEmployees
        public string? SiteName { get; set; }
        public string? WorkOrderNo { get; set; } // Populated from join with tblWorkOrders
        public string? EmployeeSelectionOption { get; set; }
        public string? PartyName { get; set; } // Populated from join with tblParties
        public string? CompanyName { get; set; }
        public string? DesignationName { get; set; }
        public int NumberOfEmployees { get; set; }

        public string? FromDateString { get; set; }       // format: yyyy-MM-dd
        public string? ToDateString { get; set; }         // format: yyyy-MM-dd

        public string? EmployeeStatus { get; set; }        // Joining status
        public string? DateOfJoiningString { get; set; }   // Joining date, format: yyyy-MM-dd

        public string? TransferFromSite { get; set; }      // For transfer info
        public string? TransferToSite { get; set; }        // For transfer info
        public string? TransferDateString { get; set; }

        public int? UserId { get; set; }
    }
}
