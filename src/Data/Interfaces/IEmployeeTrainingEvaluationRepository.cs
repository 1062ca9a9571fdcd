/*
 * Declares async operations on training evaluations: a company list, a fetch by training
 * attendance id, and an update.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IEmployeeTrainingEvaluationRepository
    {
        Task<List<TrainingEvaluationDto>> GetAll(int companyId);
        Task<TrainingEvaluationModel> GetEmployeeTrainingEvaluationDetails(int trainingAttendanceId);
        Task UpdateTrainingEvaluation(EmployeeTrainingEvaluationModel objEmployeeTrainingEvaluation);
        /// <summary>
        /// Lists the employees for one work order and training schedule.
        /// </summary>
        Task<List<EmployeeForTrainingEvaluationModel>> GetEmployeeForTrainingEvaluation(int workOrderId, int trainingScheduleId);
    }
}
