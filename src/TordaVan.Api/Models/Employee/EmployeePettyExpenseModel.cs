/*
 * Holds a petty expense claim for an employee on a travel date at a site and work order, and its
 * detail lines, which link back through PettyExpenseId. Each detail line has a non-nullable Cost
 * and an optional miscellaneous cost. TotalExpense on the header is nullable and is stored as
 * given rather than summed here.
 */
using System;
using System.ComponentModel.DataAnnotations;
namespace TordaVan.Api.Models
{
    public class EmployeePettyExpenseModel
    {
        public int PettyExpenseId { get; set; }
        public int EmployeeId { get; set; }
        public int SiteId { get; set; }
        public int WorkOrderId { get; set; }
        public DateTime TravelDate { get; set; }
        public decimal? TotalExpense { get; set; }
    }

    public class EmployeePettyExpenseDetailModel
    { 
        public int PettyExpenseDetailId { get; set; }
        public int PettyExpenseId { get; set; }
        public string TravelFrom { get; set; }
        public string TravelTo { get; set; }
        public string ModeOfTravel { get; set; }
        public decimal Cost { get; set; }
        public string MiscellaneousExpense { get; set; }
        public decimal? MiscellaneousCost { get; set; }
    }

}
