/*
 * Customer equipment contract scoped by company, with fetch, insert, update and delete by
 * equipment id, all reported through a ResultMessage.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface ICustomerEquipmentRepository
    {
        Task<ResultMessage> GetAll(int companyId);
        Task<ResultMessage> GetCustomerEquipmentDetails(int equipmentId);
        Task<ResultMessage> InsertCustomerEquipment(CustomerEquipmentModel objCustomerEquipment);
        Task<ResultMessage> UpdateCustomerEquipment(CustomerEquipmentModel objCustomerEquipment);
        Task<ResultMessage> DeleteCustomerEquipment(int equipmentId);
        /// <summary>
        /// A second update path on the same model, separate from UpdateCustomerEquipment.
        /// </summary>
        Task<ResultMessage> UpdateCustomerEquipmentReturn(CustomerEquipmentModel objCustomerEquipment);
        /// <summary>
        /// Keyed by SiteId rather than by company.
        /// </summary>
        Task<ResultMessage> GetCustomerEquipmentDdlDetails(int SiteId);
    }
}
