/*
 * Holds a division's id and name with its nature-of-work id and the matching display text.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class DivisionDto
    {
        public int DivisionId { get; set; }
        public int NatureOfWorkId { get; set; }
        public string? DivisionName { get; set; }
        public string? NatureOfWork { get; set; }
    }
}
