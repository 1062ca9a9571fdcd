namespace TordaVan.Api.Models
{
    /// <summary>
    /// One sector's id and name, with an optional UserId.
    /// </summary>
    public class SectorModel
    {
        public int SectorId { get; set; }
        public string SectorName { get; set; } = null!;
        public int? UserId { get; set; }
    }
}
