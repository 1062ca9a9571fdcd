/*
 * Declares one training attendance search by work order id, where both date bounds are nullable.
 */
using TordaVan.Api.Data.Helpers;

namespace TordaVan.Api.Data.Interfaces
{
    public interface ITrainingAttendanceSearchRepository
    {
        Task<ResultMessage> TrainingAttendanceSearchList(int workOrderId, DateTime? fromDate, DateTime? toDate);
    }
}
