/*
 * Declares the asynchronous contract for trainers: a listing per company id, reads, updates and
 * deletes by trainer id or TrainerModel, and a company-scoped GetTrainerForDdl, all returning
 * ResultMessage.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface ITrainerRepository
    {
        Task<ResultMessage> GetAll(int companyId);
        Task<ResultMessage> GetTrainerDetails(int trainerId);
        Task<ResultMessage> InsertTrainer(TrainerModel objTrainer);
        Task<ResultMessage> UpdateTrainer(TrainerModel objTrainer);
        Task<ResultMessage> DeleteTrainer(int trainerId);

        Task<ResultMessage> GetTrainerForDdl(int companyId);
    }
}
