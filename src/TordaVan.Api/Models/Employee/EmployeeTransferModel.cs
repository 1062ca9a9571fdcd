/*
 * Holds the move of an employee from one site and work order to another on a transfer date, with
 * optional old and new designations. The update shape repeats the transfer fields but drops
 * status, narration and user, and adds the from and to party ids. Narration uses a string?
 * annotation while the other strings do not.
 */
using System;


namespace TordaVan.Api.Models
{
    public class EmployeeTransferModel
    {
        public int TransferId { get; set; }
        public int CompanyId { get; set; }
        public int TransferFromSiteId { get; set; }
        public int OldWorkOrderId { get; set; }
        public int? OldDesignationId { get; set; }
        public int TransferToSiteId { get; set; }
        public int NewWorkOrderId { get; set; }
        public int EmployeeId { get; set; }
        public int? NewDesignationId { get; set; }
        public DateTime TransferDate { get; set; }
        /// <summary>
        /// OperationStatus is a free string, and no set of allowed values is fixed for it here.
        /// </summary>
        public string OperationStatus { get; set; }
        public string? Narration { get; set; }
        public int? UserId { get; set; }

    }

    public class EmployeeTransferUpdateModel
    {
        public int TransferId { get; set; }
        public int CompanyId { get; set; }
        public int TransferFromSiteId { get; set; }
        public int OldWorkOrderId { get; set; }
        public int? OldDesignationId { get; set; }
        public int TransferToSiteId { get; set; }
        public int NewWorkOrderId { get; set; }
        public int EmployeeId { get; set; }
        public int? NewDesignationId { get; set; }
        public DateTime TransferDate { get; set; }
        public int FromPartyId { get; set; }
        public int ToPartyId { get; set; }

    }



}
