/*
 * Designation contract: GetAll yields DesignationDto while fetch and the Ddl list yield
 * DesignationModel; GetDesignationForDdl filters by employeeCategoryId, and DeleteDesignation
 * takes a plain id.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IDesignationRepository
    {
        Task<List<DesignationDto>> GetAll();
        Task<DesignationModel> GetDesignationDetails(int designationId);
        Task InsertDesignation(DesignationModel objDesignation);
        Task UpdateDesignation(DesignationModel objDesignation);
        Task DeleteDesignation(int id);
        Task<List<DesignationModel>> GetDesignationForDdl(int employeeCategoryId);
    }
}
