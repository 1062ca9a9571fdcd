/*
 * Carries a customer complaint from filing to resolution. A nested type holds only the id and the
 * fields needed to record a resolution.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class CustomerComplaintDto
    {
        /// <summary>
        /// ComplaintId is int?, so an object can carry no id at all, unlike the nested update type,
        /// whose id is a plain int.
        /// </summary>
        public int? ComplaintId { get; set; }

        public int UserId { get; set; }

        public int SiteId { get; set; }

        public int? WorkOrderId { get; set; }

        public string? Complainant { get; set; }

        public string? ComplainantDesignation { get; set; }

        /// <summary>
        /// ComplainDate is a non-nullable DateTime, so if it is never set it holds
        /// DateTime.MinValue rather than null.
        /// </summary>
        public DateTime ComplainDate { get; set; }

        public string? Remarks { get; set; }

        public string? ComplaintAgainst { get; set; }

        public bool? ComplainResolved { get; set; }

        public DateTime? ComplainResolvedDate { get; set; }

        public string? MeasuresTaken { get; set; }


        //Only used for update
        public class CustomerComplaintUpdateDto
        {
            /// <summary>
            /// Being a plain int, this id reads 0 when it is missing from the input, not null.
            /// </summary>
            public int ComplaintId { get; set; }
            public bool? ComplainResolved { get; set; }
            public DateTime? ComplainResolvedDate { get; set; }
            public string? MeasuresTaken { get; set; }
        }


    }
}
