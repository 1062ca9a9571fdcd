/*
 * Flattens a delivery note for printing into one object. It holds the header, a bill-from company
 * block, identity and address blocks for consignee and buyer, one item line and the destination
 * name. The item fields are scalars rather than a list, so each object holds one item line next to
 * its own copy of the header and party data. Dates are already strings and the order value in
 * words comes ready-made, so nothing here formats or computes.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class DeliveryNoteForPrintDto
    {
        // ===========================
        // Header Section (Invoice)
        // ===========================
        public int DeliveryNoteId { get; set; }
        public int CompanyId { get; set; }
        public int CompanySiteId { get; set; }

        public int ConsigneePartyId { get; set; }
        public int ConsigneeSiteId { get; set; }
        public int? ConsigneeWorkOrderId { get; set; }
        public int ConsigneeRequisitionId { get; set; }

        public int BuyerPartyId { get; set; }
        public int BuyerSiteId { get; set; }

        public string? DeliveryNoteNo { get; set; }
        /// <summary>
        /// These dates are strings here, unlike the DateTime fields in the delivery note type, so
        /// they are printed just as supplied.
        /// </summary>
        public string? DeliveryNoteDate { get; set; }
        public string? TermsOfPayment { get; set; }
        public string? SupplierRef { get; set; }
        public string? OtherRef { get; set; }
        public string? BuyerOrderDate { get; set; }
        public string? DespatchThrough { get; set; }
        public int DestinationId { get; set; }
        public string? LRRRNo { get; set; }
        public string? MotorVehicleNo { get; set; }
        public string? TermsOfDelivery { get; set; }
        /// <summary>
        /// TotalOrderValue is decimal? and is not derived from the item fields.
        /// </summary>
        public decimal? TotalOrderValue { get; set; }
        public string? BuyerOrderNo { get; set; }

        // ===========================
        // Bill From: Company Site Details
        // ===========================
        public string? CompanyName { get; set; }
        /// <summary>
        /// The bill-from block holds the company's address, registration and contact fields, with
        /// its state name and code.
        /// </summary>
        public string? CompanyAddress1 { get; set; }
        public string? CompanyAddress2 { get; set; }
        public string? CompanyPostOffice { get; set; }
        public string? CompanyPoliceStation { get; set; }
        public string? CompanyDistrictName { get; set; }
        public string? CompanyCityName { get; set; }
        public string? CompanyAreaName { get; set; }
        public string? CompanyPincode { get; set; }
        public string? CompanyGstiNumber { get; set; }
        public string? CompanyCinNumber { get; set; }
        public string? CompanyContactNo1 { get; set; }
        public string? CompanyEmailId1 { get; set; }
        public string? CompanyPanNumber { get; set; }
        public string? CompanyUdyogAadhaarNo { get; set; }
        public string? CompanyStateName { get; set; }
        /// <summary>
        /// State codes in this type are int, defaulting to 0 when unset, whereas the billing print
        /// type keeps them as strings.
        /// </summary>
        public int CompanyStateCode { get; set; }

        // ===========================
        // Consignee Details
        // ===========================
        public string? ConsigneeCinNumber { get; set; }
        public string? ConsigneePanNumber { get; set; }
        public string? ConsigneeUdyogAadhaarNo { get; set; }
        public string? ConsigneeContactNo1 { get; set; }
        public string? ConsigneeEmailId1 { get; set; }
        public string? ConsigneeStateName { get; set; }
        public int ConsigneeStateCode { get; set; }

        // ===========================
        // Buyer Details
        // ===========================
        public string? BuyerCinNumber { get; set; }
        public string? BuyerContactNo1 { get; set; }
        public string? BuyerEmailId1 { get; set; }
        public string? BuyerPanNumber { get; set; }
        public string? BuyerUdyogAadhaarNo { get; set; }
        public string? BuyerStateName { get; set; }
        public int BuyerStateCode { get; set; }

        // ===========================
        // Consignee Site Address
        // ===========================
        public string?ConsigneeSiteName { get; set; }
        public string? ConsigneeAddress1 { get; set; }
        public string? ConsigneeAddress2 { get; set; }
        public string? ConsigneePostOffice { get; set; }
        public string? ConsigneePoliceStation { get; set; }
        public string? ConsigneeDistrictName { get; set; }
        public string? ConsigneeCityName { get; set; }
        public string? ConsigneeAreaName { get; set; }
        public string? ConsigneePincode { get; set; }
        public string? ConsigneeGstiNumber { get; set; }

    

        // ===========================
        // Buyer Address
        // ===========================
        public string? BuyerName { get; set; }
        public string? BuyerAddress1 { get; set; }
        public string? BuyerAddress2 { get; set; }
        public string? BuyerPostOffice { get; set; }
        public string? BuyerPoliceStation { get; set; }
        public string? BuyerDistrictName { get; set; }
        public string? BuyerCityName { get; set; }
        public string? BuyerAreaName { get; set; }
        public string? BuyerPincode { get; set; }
        public string? BuyerGstiNumber { get; set; }

        // ===========================
        // Items Collection
        // ===========================
        public long SrlNo { get; set; }
        /// <summary>
        /// SrlNo is a long. The item fields that follow describe a single line, not a collection.
        /// </summary>
        public int DeliveryNoteDetailId { get; set; }
        public int ItemTypeId { get; set; }
        /// <summary>
        /// The four item-source ids are all int?, so any of them can be null. ItemTypeId and ItemId
        /// are plain int and read 0 when unset.
        /// </summary>
        public int? ConsumableId { get; set; }
        public int? MachineId { get; set; }
        public int? AccessoryId { get; set; }
        public int? SparePartsId { get; set; }
        public int RequiredQuantity { get; set; }
        public int UnitOfMeasurementId { get; set; }
        /// <summary>
        /// UnitRate is plain decimal and TotalValue is decimal?. Nothing multiplies them: 4 × 25.00
        /// shows as 100.00 only if the filler sets TotalValue to that.
        /// </summary>
        public decimal UnitRate { get; set; }
        public decimal? TotalValue { get; set; }
        public string? ItemTypeName { get; set; }
        public int? HsnCode { get; set; }
        public string? UnitName { get; set; }
        public int ItemId { get; set; }
        public string? DescriptionOfGoods { get; set; }
        /// <summary>
        /// OrderValueInWords sits in the item section, so each item object carries its own copy of
        /// the string.
        /// </summary>
        public string? OrderValueInWords { get; set; }

        // ===========================
        // Destination
        // ===========================
        public string? DestinationName { get; set; }
    }
}
