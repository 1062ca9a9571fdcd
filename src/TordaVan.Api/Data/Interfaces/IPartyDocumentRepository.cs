/*
 * Documents per party; the single fetch is declared nullable, so callers must allow for a null
 * result.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IPartyDocumentRepository
    {
        Task<List<PartyDocumentDto>> GetAll(int partyId);
        Task<PartyDocumentModel?> GetPartyDocumentsDetails(int partyDocumentsId);
        Task InsertPartyDocuments(PartyDocumentModel objPartyDocuments);
        Task UpdatePartyDocuments(PartyDocumentModel objPartyDocuments);
        Task DeletePartyDocuments(int partyDocumentsId);
    }
}
