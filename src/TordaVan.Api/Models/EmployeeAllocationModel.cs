/*
 * Places an employee at a site and work order for a company from FromDate onward.
 */
using System.ComponentModel.DataAnnotations;


namespace TordaVan.Api.Models
{
    public class EmployeeAllocationModel
    {
        public int AllocationId { get; set; }

        public int CompanyId { get; set; }

        public int EmployeeId { get; set; }

        public int SiteId { get; set; }

        public int WorkOrderId { get; set; }
        public string? Shift { get; set; }
  
        public DateTime FromDate { get; set; }
  
        /// <summary>
        /// Nullable, so an allocation may have no end date.
        /// </summary>
        public DateTime? ToDate { get; set; }


    }
}
