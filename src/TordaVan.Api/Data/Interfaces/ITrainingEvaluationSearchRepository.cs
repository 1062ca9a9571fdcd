/*
 * Declares one training evaluation search by work order id, where both date bounds are nullable.
 */
using TordaVan.Api.Data.Helpers;

namespace TordaVan.Api.Data.Interfaces
{
    public interface ITrainingEvaluationSearchRepository
    {
        Task<ResultMessage> TrainingEvaluationSearchList(int workOrderId, DateTime? fromDate, DateTime? toDate);
    }
}
