/*
 * Declares the asynchronous contract for training schedules, which are listed per company id and
 * read or deleted by schedule id, with every member returning a ResultMessage.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface ITrainingScheduleRepository
    {
        Task<ResultMessage> GetAll(int companyId);
        Task<ResultMessage> GetTrainingScheduleDetails(int trainingScheduleId);
        Task<ResultMessage> InsertTrainingSchedule(TrainingScheduleModel objTrainingSchedule);
        Task<ResultMessage> UpdateTrainingSchedule(TrainingScheduleModel objTrainingSchedule);
        Task<ResultMessage> DeleteTrainingSchedule(int trainingScheduleId);
        /// <summary>
        /// Cancellation goes through its own TrainingScheduleUpdateCancelModel rather than the full
        /// TrainingScheduleModel used by UpdateTrainingSchedule.
        /// </summary>
        Task<ResultMessage> UpdateTrainingScheduleCancel(TrainingScheduleUpdateCancelModel objCancel);
        Task<ResultMessage> GetTrainingScheduleSelectForEmployeeTraining(int trainingScheduleId);
        /// <summary>
        /// Filters by site id rather than by company or schedule id.
        /// </summary>
        Task<ResultMessage> GetTrainingScheduleDropDown(int siteId);
    }
}
