/*
 * Input form of a state. It refers to the country by CountryId, whereas StateDto carries the
 * country code and name.
 */
namespace TordaVan.Api.Models
{
    public class StateModel
    {
        public int StateId { get; set; }
        public string StateName { get; set; }
        public int? StateCode { get; set; }
        public int CountryId { get; set; }
        public int UserId { get; set; }
    }
}
