/*
 * Links a document URL to a party, site and document type, with an optional user id.
 */
using Microsoft.AspNetCore.Http;

namespace TordaVan.Api.Models
{
    public class PartyDocumentModel
    {
        public int PartyDocumentId { get; set; }
        public int PartyId { get; set; }
        public int SiteId { get; set; }
        public int DocumentTypeId { get; set; }
        public string DocumentUrl { get; set; } = null!;
        public int? UserId { get; set; }
    }
}
