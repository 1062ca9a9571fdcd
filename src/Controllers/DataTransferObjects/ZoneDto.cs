/*
 * Describes one zone within a state and country, with an optional parent zone so that zones can
 * nest.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class ZoneDto
    {
        public int ZoneId { get; set; }
        public string ZoneName { get; set; }
        public int StateId { get; set; }
        public string StateName { get; set; }
        public string CountryName { get; set; }
        /// <summary>
        /// A null ParentZoneId marks a top-level zone; ParentZoneName is then expected to be null
        /// too.
        /// </summary>
        public int? ParentZoneId { get; set; }
        public string? ParentZoneName { get; set; }
    }
}
