/*
 * Parallel consumable contract built on the Old model and DTO types; its GetConsumableForDdl takes
 * companyId first and filters by itemTypeId instead of stock group.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IConsumableRepositoryOld
    {
        Task<List<ConsumableDtoOld>> GetAll(int companyId);
        Task<ConsumableModelOld> GetConsumableDetails(int consumableId);
        Task InsertConsumable(ConsumableModelOld objConsumable);
        Task UpdateConsumable(ConsumableModelOld objConsumable);
        Task DeleteConsumable(int consumableId);
        Task<List<ConsumableDropdownModel>> GetConsumableForDdl(int companyId, int itemTypeId);
    }
}
