/*
 * Declares listing, lookup by id, insert, update and delete for training types. All of them use
 * TrainingTypeModel and return typed values rather than a ResultMessage.
 */
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface ITrainingTypeRepository
    {
        Task<List<TrainingTypeModel>> GetAll();
        Task<TrainingTypeModel> GetTrainingTypeDetails(int trainingTypeId);
        Task InsertTrainingType(TrainingTypeModel objTrainingType);
        Task UpdateTrainingType(TrainingTypeModel objTrainingType);
        Task DeleteTrainingType(int trainingTypeId);
    }
}
