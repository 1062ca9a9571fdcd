/*
 * One unit of measurement with a name, a description and an optional decimal value.
 */
namespace TordaVan.Api.Models
{
    public class UnitOfMeasurementModel
    {
        public int UnitId { get; set; }
        public string? UnitName { get; set; }
        public string? UnitDesc { get; set; }
        public decimal? UnitValue { get; set; }
        public int? UserId { get; set; }
    }
}
