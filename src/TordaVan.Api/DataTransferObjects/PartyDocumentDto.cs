/*
 * Links a party and one of its sites to a document type and a document location string; it has no
 * logic.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class PartyDocumentDto
    {
        public int PartyDocumentId { get; set; }
        public int PartyId { get; set; }
        public int SiteId { get; set; }
        public int DocumentTypeId { get; set; }
        public string? DocumentUrl { get; set; }
        public string? DocumentTypeName { get; set; }
        public string? SiteName { get; set; }
    }
}
