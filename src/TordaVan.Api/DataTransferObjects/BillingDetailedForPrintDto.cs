/*
 * Flat row shape with no behaviour that joins billing line figures with consignee address and
 * registration text and work order fields. Amounts are nullable decimals, so a missing value stays
 * null rather than 0, and any sum over them has to handle null. Month and year are two separate
 * ints, while BillMonth and WorkOrderDate arrive already as strings.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class BillingDetailedForPrintDto
    {
        public int DetailedBillingId { get; set; }
        public int BillingId { get; set; }
        public int BillingDetailsId { get; set; }
        public int BillingMonth { get; set; }
        public int BillingYear { get; set; }
        public int? EmployeeId { get; set; }
        public int? DesignationId { get; set; }
        /// <summary>
        /// A decimal? rather than an int, so fractional day counts such as 12.5 fit.
        /// </summary>
        public decimal? DaysCharged { get; set; }
        public decimal? RatePerDay { get; set; }
        public decimal? RatePerHrs { get; set; }
        public decimal? RatePerMonth { get; set; }
        public decimal? Amount { get; set; }
        public decimal? ServiceChargeAmount { get; set; }
        public decimal? OvertimeHours { get; set; }
        public decimal? OverTimeAmount { get; set; }
        /// <summary>
        /// Nothing here ties TotalAmount to Amount, ServiceChargeAmount or OverTimeAmount; it holds
        /// only what the producer stored.
        /// </summary>
        public decimal? TotalAmount { get; set; }
        public string Consignee { get; set; } = null!;
        public string ConsigneeAddress1 { get; set; } = null!;
        public string ConsigneeAddress2 { get; set; } = null!;
        public string ConsigneePostOffice { get; set; } = null!;
        public string ConsigneePoliceStation { get; set; } = null!;
        public string ConsigneeDistrictName { get; set; } = null!;
        public string ConsigneeCityName { get; set; } = null!;
        public string ConsigneeAreaName { get; set; } = null!;
        /// <summary>
        /// Held as text, unlike the int Pincode on PartyDto.
        /// </summary>
        public string ConsigneePincode { get; set; } = null!;
        public string ConsigneeGstiNumber { get; set; } = null!;
        public string ConsigneeCinNumber { get; set; } = null!;
        public string ConsigneePanNumber { get; set; } = null!;
        public string ConsigneeUdyogAadhaarNo { get; set; } = null!;
        public string ConsigneeContactNo1 { get; set; } = null!;
        public string ConsigneeEmailId1 { get; set; } = null!;
        public string ConsigneeStateName { get; set; } = null!;
        public string ConsigneeStateCode { get; set; } = null!;
        public string WorkOrderNo { get; set; } = null!;
        public string WorkOrderDate { get; set; } = null!;
        public string BillMonth { get; set; } = null!;
        public string DesignationName { get; set; } = null!;
    }
}
