/*
 * Defines a delivery note header, a small id-and-number pair for selection, and the note's detail
 * lines. The header ties a company site, consignee and buyer to one numbered, dated note with
 * despatch terms, and carries its lines in DetailList; each line refers back by DeliveryNoteId.
 */
namespace TordaVan.Api.Models
{
    
   

        public class DeliveryNoteModel
        {
            // === Main ===
            public int DeliveryNoteId { get; set; }
            public int CompanyId { get; set; }
            public int CompanySiteId { get; set; }
            public int ConsigneePartyId { get; set; }
            public int ConsigneeSiteId { get; set; }
            public int? ConsigneeWorkOrderId { get; set; }
            /// <summary>
            /// Unlike ConsigneeWorkOrderId above, the requisition id is not nullable, so an unset
            /// value reads as 0.
            /// </summary>
            public int ConsigneeRequisitionId { get; set; }
            public int BuyerPartyId { get; set; }
            public int BuyerSiteId { get; set; }


        /// <summary>
        /// null! suppresses the nullable warning only; these strings are null until assigned.
        /// </summary>
        public string DeliveryNoteNo { get; set; } = null!;
            public DateTime DeliveryNoteDate { get; set; }


            public string TermsOfPayment { get; set; } = null!;
            public string SupplierRef { get; set; } = null!;
            public string OtherRef { get; set; } = null!;
            public DateTime? BuyerOrderDate { get; set; }
            public string DespatchDocNo { get; set; } = null!;
            public string DespatchThrough { get; set; } = null!;
            public int DestinationId { get; set; }
            public string BillOfLadingNo { get; set; } = null!;
            public string MotorVehicleNo { get; set; } = null!;
            public string TermsOfDelivery { get; set; } = null!;

        /// <summary>
        /// Stored as given; this class does not total the detail Amount values into it.
        /// </summary>
        public decimal? TotalOrderValue { get; set; }
        public string? DestinationName { get; set; }
        public string? RegisteredAddressCompanySite { get; set; }
        public string? GstiNumberCompanySite { get; set; }
        public string? RegisteredAddresConsigneeSite { get; set; }
        public string? GstiNumberConsigneeSite { get; set; }
        public string? RegisteredAddressBuyerSite { get; set; }
        public string? GstiNumberBuyerSite { get; set; }
        public int? UserId { get; set; }

        // === Detail List ===
        public List<DeliveryNoteDetailModel> DetailList { get; set; }
            
        } 
        public class DeliveryNoteForDdlModel
        {
            public int DeliveryNoteId { get; set; }
            public string DeliveryNoteNo { get; set; }
           
        }
        public class DeliveryNoteDetailModel
        {
            public int DeliveryNoteDetailId { get; set; }
            public int DeliveryNoteId { get; set; }
             /// <summary>
             /// ItemTypeId sits beside four nullable item ids that default to null; nothing in this
             /// class checks which of them is set.
             /// </summary>
             public int ItemTypeId { get; set; }
            public int? ConsumableId { get; set; } = null;
            public int? MachineId { get; set; } = null;
            public int? AccessoryId { get; set; } = null;
            public int? SparePartsId { get; set; } = null;

         public int RequiredQuantity { get; set; }
            public decimal UnitRate { get; set; }

         public int UnitOfMeasurementId { get; set; }
        /// <summary>
        /// Amount is a separate field, not derived here from RequiredQuantity and UnitRate.
        /// </summary>
        public decimal Amount { get; set; }
         /// <summary>
         /// Nullable, unlike RequiredQuantity, so it can be absent.
         /// </summary>
         public int? IndividualIssuedQuantity { get; set; }
    }
        }
