/*
 * Carries a delivery note's header: company and site, consignee and buyer party and site,
 * reference fields, transport details and the total. These are followed by names taken from joins.
 * Dates appear both as typed DateTime values and, in DeliveryDate, as a string.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class DeliveryNoteDto
    {
        public int DeliveryNoteId { get; set; }
        public int CompanyId { get; set; }
        public int CompanySiteId { get; set; }
        public int ConsigneePartyId { get; set; }
        public int ConsigneeSiteId { get; set; }
        /// <summary>
        /// ConsigneeWorkOrderId is int?, but ConsigneeRequisitionId is a plain int, so a missing
        /// requisition reads 0 rather than null.
        /// </summary>
        public int? ConsigneeWorkOrderId { get; set; }
        public int ConsigneeRequisitionId { get; set; }
        public int BuyerPartyId { get; set; }
        public int BuyerSiteId { get; set; }
        public string? DeliveryNoteNo { get; set; }
        /// <summary>
        /// DeliveryNoteDate is non-nullable and defaults to DateTime.MinValue; BuyerOrderDate is
        /// nullable and can stay null.
        /// </summary>
        public DateTime DeliveryNoteDate { get; set; }
        public string? TermsOfPayment { get; set; }
        public string? SupplierRef { get; set; }
        public string? OtherRef { get; set; }
        public DateTime? BuyerOrderDate { get; set; }
        public string? DespatchDocNo { get; set; }
        public string? DespatchThrough { get; set; }
        public int DestinationId { get; set; }
        public string? BillOfLadingNo { get; set; }
        public string? MotorVehicleNo { get; set; }
        public string? TermsOfDelivery { get; set; }
        /// <summary>
        /// TotalOrderValue is decimal? and is stored as given; nothing here adds it up from detail
        /// lines.
        /// </summary>
        public decimal? TotalOrderValue { get; set; }

        // ===== Display Columns (not in core table)
        public string? DestinationName { get; set; }
        public string? CompanyName { get; set; }
        public string? CompanySiteName { get; set; }
        public string? ConsigneePartyName { get; set; }
        public string? ConsigneeSiteName { get; set; }
        public string? BuyerPartyName { get; set; }
        public string? BuyerSiteName { get; set; }
        public string? BuyerOrderNo { get; set; }

        /// <summary>
        /// WorkOrderNo is the display value that goes with ConsigneeWorkOrderId and may be null
        /// when there is no work order.
        /// </summary>
        public string? WorkOrderNo { get; set; }

        public string? DeliveryDate { get; set; }
    }
}
