/*
 * Item type contract using ItemTypeModel throughout, including the unfiltered GetItemTypeForDdl
 * list; writes return bare Task.
 */
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IItemTypeRepository
    {
        Task<List<ItemTypeModel>> GetAll();
        Task<ItemTypeModel> GetItemTypeDetails(int itemTypeId);
        Task InsertItemType(ItemTypeModel objItemType);
        Task UpdateItemType(ItemTypeModel objItemType);
        Task DeleteItemType(int itemTypeId);
        Task<List<ItemTypeModel>> GetItemTypeForDdl();
    }
}
