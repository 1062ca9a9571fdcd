/*
 * Names a KPI type by id, with an optional user id.
 */
namespace TordaVan.Api.Models
{
    public class KpiTypeModel
    {
        public int KpiTypeId { get; set; }
        public string KpiTypeName { get; set; } = null!;
        public int? UserId { get; set; }
    }
}
