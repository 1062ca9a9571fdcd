/*
 * Holds one company's deduction rates; each rate is nullable, so a missing rate stays null rather
 * than reading as zero.
 */
using System.ComponentModel.DataAnnotations;

namespace TordaVan.Api.Models
{
    public class CompanyDeductionModel
    {
        public int DeductionId { get; set; }
        public int CompanyId { get; set; }
        public decimal? EmployeePfRate { get; set; }
        public decimal? EmployerPfRate { get; set; }
        public decimal? PTaxRate { get; set; }
        public decimal? EsiRate { get; set; }
    }
}
