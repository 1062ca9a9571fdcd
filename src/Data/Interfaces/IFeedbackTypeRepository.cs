/*
 * Declares async operations on feedback types: list, fetch by id, insert, update, delete, and an
 * unfiltered dropdown list of FeedbackTypeDropDownModel.
 */
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IFeedbackTypeRepository
    {
        Task<List<FeedbackTypeModel>> GetAll();
        Task<FeedbackTypeModel> GetFeedbackTypeDetails(int feedbackTypeId);
        Task InsertFeedbackType(FeedbackTypeModel objFeedbackType);
        Task UpdateFeedbackType(FeedbackTypeModel objFeedbackType);
        Task DeleteFeedbackType(int feedbackTypeId);
        Task<List<FeedbackTypeDropDownModel>> GetFeedbackTypeForDdl();
    }
}
