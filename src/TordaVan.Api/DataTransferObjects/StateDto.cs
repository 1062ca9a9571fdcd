/*
 * Describes a state for output, with an optional numeric state code and the country as a code and
 * name instead of an id.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class StateDto
    {
        public int StateId { get; set; }
        public string StateName { get; set; }
        public int? StateCode { get; set; }
        public string CountryCode { get; set; }
        public string CountryName { get; set; }
    }
}
