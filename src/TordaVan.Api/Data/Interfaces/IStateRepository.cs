/*
 * Declares the asynchronous contract for states. GetAll returns StateDto items, while the single
 * read and the writes use StateModel.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IStateRepository
    {
        Task<List<StateDto>> GetAll();
        Task<StateModel?> GetStateDetails(int stateId);
        Task InsertState(StateModel objState);
        Task UpdateState(StateModel objState);
        Task DeleteState(int stateId);

        /// <summary>
        /// Filters by country id.
        /// </summary>
        Task<List<StateModel>> GetStateForDdl(int countryId);
    }
}
