/*
 * Company-scoped consumable contract returning typed results with no ResultMessage wrapper;
 * GetConsumableForDdl filters on stock group and company, in that parameter order.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IConsumableRepository
    {
        Task<List<ConsumableDto>> GetAll(int companyId);
        Task<ConsumableModel> GetConsumableDetails(int consumableId);
        Task InsertConsumable(ConsumableModel objConsumable);
        Task UpdateConsumable(ConsumableModel objConsumable);
        Task DeleteConsumable(int consumableId);
        Task<List<ConsumableModelForDdl>> GetConsumableForDdl(int stockGroupId, int companyId);
    }
}
