/*
 * Declares async operations over document types, all using DocumentTypeModel: list, fetch by id,
 * insert, update, delete by id, and an unfiltered dropdown list.
 */
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IDocumentTypeRepository
    {
        Task<List<DocumentTypeModel>> GetAll();
        Task<DocumentTypeModel> GetDocumentTypeDetails(int documentTypeId);
        Task InsertDocumentType(DocumentTypeModel objDocumentType);
        Task UpdateDocumentType(DocumentTypeModel objDocumentType);
        Task DeleteDocumentType(int documentTypeId);
        Task<List<DocumentTypeModel>> GetDocumentTypeForDdl();
    }
}
