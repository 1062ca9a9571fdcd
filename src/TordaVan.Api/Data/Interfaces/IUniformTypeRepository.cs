/*
 * Declares listing, insert, update, delete, lookup by id and an unfiltered drop-down list for
 * uniform types, all typed on UniformTypeModel.
 */
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IUniformTypeRepository
    {
        Task<List<UniformTypeModel>> GetAll();
        Task InsertUniformType(UniformTypeModel objUniformType);
        Task UpdateUniformType(UniformTypeModel objUniformType);
        Task DeleteUniformType(int id);
        Task<UniformTypeModel> GetUniformTypeById(int UniformTypeId);
        Task<List<UniformTypeModel>> GetUniformTypeForDdl();
    }
}
