/*
 * One salary head, as an id and a name.
 */
namespace TordaVan.Api.Models
{
    public class SalaryHeadModel
    {
        public int SalaryHeadId { get; set; }
        public string SalaryHeadName { get; set; } = null!;
    }
}
