/*
 * Declares the asynchronous contract for trainings, which mixes result styles. Reads return typed
 * lists or a nullable TrainingModel, insert and update return ResultMessage, and delete returns a
 * plain Task.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface ITrainingRepository
    {
        Task<List<TrainingDto>> GetAll(int companyId);
        Task<TrainingModel?> GetTrainingDetails(int trainingId);
        Task<ResultMessage> InsertTraining(TrainingModel objTraining);
        Task<ResultMessage> UpdateTraining(TrainingModel objTraining);
        Task DeleteTraining(int trainingId);
        /// <summary>
        /// This member and the next both take a work order id and a training schedule id. They
        /// return different model types: allocated employees here, and employees for attendance
        /// below.
        /// </summary>
        Task<List<AllocatedEmployeeTrainingModel>> GetAllocatedEmployeeDetails(int workOrderId, int trainingScheduleId);
        Task<List<TrainingEmployeeForAttendanceModel>> GetEmployeeForTrainingAttendance(int workOrderId, int trainingScheduleId);
        Task<List<TrainingDdlModel>> GetTrainingForDdl(int workOrderId);
    }
}
