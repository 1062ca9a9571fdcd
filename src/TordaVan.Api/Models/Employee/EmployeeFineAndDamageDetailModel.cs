/*
 * Records one payment made against a fine or damage entry, linked by its id. The amount and the
 * date are both nullable.
 */
using System;

namespace TordaVan.Api.Models
{
    public class EmployeeFineAndDamageDetailModel
    {
        public int FineAndDamageDetailId { get; set; }
        public int FineAndDamageId { get; set; }

        public decimal? PaidAmount { get; set; }
        public DateTime? PaidDate { get; set; }
    }

}
