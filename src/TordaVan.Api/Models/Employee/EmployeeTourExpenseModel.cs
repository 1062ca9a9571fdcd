/*
 * Holds a tour expense trip with its place of stay, departure and arrival dates, imprest and
 * totals. It also defines an approval shape that carries only the trip id and the approver fields,
 * and detail lines tied to a trip by TripId. The trip header carries its detail lines directly in
 * DetailList, so one object can hold a whole claim.
 */
using System;
using System.Collections.Generic;

namespace TordaVan.Api.Models
{
    public class EmployeeTourExpenseModel
    {
        public int TripId { get; set; }
        public int PartyId { get; set; }
        public int SiteId { get; set; }
        public int WorkOrderId { get; set; }
        public int UserId { get; set; }
        public string LocationOfStay { get; set; }
        public DateTime? DepartureDate { get; set; }
        public DateTime? ArrivalDate { get; set; }
        public decimal? ImprestAmount { get; set; }
        public decimal? TotalExpense { get; set; }
        public int? ApprovedBy { get; set; }
        public DateTime? ApprovedDate { get; set; }
        public decimal? ApprovedExpense { get; set; }
        public string ApproverRemarks { get; set; }
        /// <summary>
        /// DetailList is not initialised here, so it is null until it is assigned and must be
        /// checked before iterating.
        /// </summary>
        public List<EmployeeTourExpenseDetailModel> DetailList { get; set; }
    }



    public class EmployeeApproveTourExpenseModel
    {
        public int TripId { get; set; }
        /// <summary>
        /// Approver, approval date and approved expense are nullable, so an approval may send any
        /// of them as null.
        /// </summary>
        public int? ApprovedBy { get; set; }
        public DateTime? ApprovedDate { get; set; }
        public decimal? ApprovedExpense { get; set; }
        public string ApproverRemarks { get; set; }
       
    }
    public class EmployeeTourExpenseDetailModel
    {
        public int TripDetailId { get; set; }
        public int TripId { get; set; }
        public int AccountId { get; set; }
        public decimal Expense { get; set; }
        public string ModeOfTravel { get; set; }
        public string ClassOfTravel { get; set; }
        public string MarketWorked { get; set; }
    }

}
