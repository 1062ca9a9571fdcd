/*
 * Sets a minimum wage amount for a country, state, nature of work, department and category over a
 * date range whose end may be null.
 */
using System;

namespace TordaVan.Api.Models
{
    public class MinimumWageModel
    {
        public int MinimumWageId { get; set; }
        public int StateId { get; set; }
        public decimal MinimumWage { get; set; }
        public DateTime FromDate { get; set; }
        public DateTime? ToDate { get; set; }
        public int CountryId { get; set; }
        public int NatureofWorkId { get; set; }
        public int DepartmentId { get; set; }
        public int CategoryId { get; set; }
        public int? UserId { get; set; }
    }
}
