/*
 * Declares async operations on an employee's documents: a DTO list per employee id, plus fetch,
 * insert, update and delete of single records keyed by employeeDocumentsId.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IEmployeeDocumentRepository
    {
        Task<List<EmployeeDocumentDto>> GetAll(int employeeId);
        Task<EmployeeDocumentModel> GetEmployeeDocumentsDetails(int employeeDocumentsId);
        Task InsertEmployeeDocuments(EmployeeDocumentModel objEmployeeDocuments);
        Task UpdateEmployeeDocuments(EmployeeDocumentModel objEmployeeDocuments);
        Task DeleteEmployeeDocuments(int employeeDocumentsId);
    }
}
