/*
 * Menu contract on MenuModel; GetActiveMenus is a read separate from GetAll, and GetMenuForDdl
 * returns MenuDropDownModel rows.
 */
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IMenuRepository
    {
        Task <List<MenuModel>> GetAll();
        Task<MenuModel> GetMenuDetails(int menuId);
        Task InsertMenu(MenuModel objMenu);
        Task UpdateMenu(MenuModel objMenu);
        Task DeleteMenu(int menuId);
        Task<List<MenuModel>> GetActiveMenus();
        Task<List<MenuDropDownModel>> GetMenuForDdl();
    }
}
