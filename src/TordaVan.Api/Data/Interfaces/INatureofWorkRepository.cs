/*
 * Nature of work contract using NatureofWorkModel for every call; its ids are what
 * GetDepartmentForDdl in IDepartmentRepository filters on.
 */
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface INatureofWorkRepository
    {
        Task<List<NatureofWorkModel>> GetAll();
        Task<NatureofWorkModel> GetNatureOfWorkDetails(int natureofWorkId);
        Task InsertNatureofWork(NatureofWorkModel objNatureofWork);
        Task UpdateNatureofWork(NatureofWorkModel objNatureofWork);
        Task DeleteNatureofWork(int natureofWorkId);
        Task<List<NatureofWorkModel>> GetNatureofWorkForDdl();
    }
}
