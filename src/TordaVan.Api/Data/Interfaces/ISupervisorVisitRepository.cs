/*
 * Declares the supervisor visit contract: a ResultMessage listing per company id and an insert
 * that returns only a Task.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface ISupervisorVisitRepository
    {
        Task<ResultMessage> GetAll(int companyId);
        Task InsertSupervisorVisitAsync(SupervisorVisitModel objSupervisorVisit);
    }
}
