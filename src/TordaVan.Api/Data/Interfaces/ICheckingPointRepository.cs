/*
 * Checking point contract: unfiltered list plus fetch, insert, update and delete by id, every
 * result wrapped in a ResultMessage for the caller to inspect StatusCode.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface ICheckingPointRepository
    {
        Task<ResultMessage> GetAll();
        Task<ResultMessage> GetCheckingPointDetails(int CheckingPointId);
        Task<ResultMessage> InsertCheckingPoint(CheckingPointModel objCheckingPoint);
        Task<ResultMessage> UpdateCheckingPoint(CheckingPointModel objCheckingPoint);
        Task<ResultMessage> DeleteCheckingPoint(int CheckingPointId);
    }
}
