/*
 * Declares one async training search by work order, with nullable, and so optional, from and to
 * dates.
 */
using TordaVan.Api.Data.Helpers;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IEmployeeTrainingSearchRepository
    {
        Task<ResultMessage> EmployeeEmployeeTrainingSearchList(int workOrderId, DateTime? fromDate, DateTime? toDate);
    }
}
