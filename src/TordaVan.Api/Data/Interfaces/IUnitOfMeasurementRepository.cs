/*
 * Declares create, read, update and delete for units of measurement, plus a drop-down list that
 * takes no filter. Reads and writes share UnitOfMeasurementModel, and the lookup by id yields a
 * single model.
 */
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IUnitOfMeasurementRepository
    {
        Task<List<UnitOfMeasurementModel>> GetAll();
        Task<UnitOfMeasurementModel> GetUnitOfMeasurementDetails(int unitOfMeasurementId);
        Task InsertUnitOfMeasurement(UnitOfMeasurementModel objUnitOfMeasurement);
        Task UpdateUnitOfMeasurement(UnitOfMeasurementModel objUnitOfMeasurement);
        Task DeleteUnitOfMeasurement(int unitOfMeasurementId);
        Task<List<UnitOfMeasurementModel>> GetUnitOfMeasurementForDdl();
    }
}
