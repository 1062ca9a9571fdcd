/*
 * Detail rows under one consumable: GetAll takes the parent consumableId, the others a
 * consumableDetailId or model; lists come as ConsumableDetailDto, single rows as
 * ConsumableDetailModel.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IConsumableDetailRepository
    {
        Task<List<ConsumableDetailDto>> GetAll(int consumableId);
        Task<ConsumableDetailModel> GetConsumableDetailDetails(int consumableDetailId);
        Task InsertConsumableDetail(ConsumableDetailModel objConsumableDetail);
        Task UpdateConsumableDetail(ConsumableDetailModel objConsumableDetail);
        Task DeleteConsumableDetail(int consumableDetailId);
    }
}
