/*
 * Declares the asynchronous contract for training attendance, which is listed per company id and
 * read or deleted by attendance id.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface ITrainingAttendanceRepository
    {
        Task<ResultMessage> GetAll(int companyId);
        Task<ResultMessage> GetTrainingAttendanceDetails(int trainingAttendanceId);
        /// <summary>
        /// The insert and update return only a Task while the other members return ResultMessage,
        /// so callers get no result object from these writes.
        /// </summary>
        Task InsertTrainingAttendance(TrainingAttendanceModel objTrainingAttendance);
        Task UpdateTrainingAttendance(TrainingAttendanceModel objTrainingAttendance);
        Task<ResultMessage> DeleteTrainingAttendance(int trainingAttendanceId);
    }
}
