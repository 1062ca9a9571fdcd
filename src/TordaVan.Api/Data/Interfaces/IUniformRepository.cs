/*
 * Declares create, read, update and delete for uniforms, plus a drop-down list selected by a
 * gender string. All six operations return a ResultMessage, so callers inspect its status and body
 * rather than a typed result.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IUniformRepository
    {
        Task<ResultMessage> GetAll();
        Task<ResultMessage> GetUniformDetails(int uniformId);
        Task<ResultMessage> InsertUniform(UniformModel objUniform);
        Task<ResultMessage> UpdateUniform(UniformModel objUniform);
        Task<ResultMessage> DeleteUniform(int uniformId);
        Task<ResultMessage> GetUniformForDdl(string gender);
    }
}
