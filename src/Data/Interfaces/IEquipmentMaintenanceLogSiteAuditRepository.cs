/*
 * Declares async operations on equipment maintenance log site audits: a company-scoped DTO list
 * and an insert.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IEquipmentMaintenanceLogSiteAuditRepository
    {
        Task<List<EquipmentMaintenanceLogSiteAuditDto>> GetEquipmentMaintenanceLogSiteAuditList(int companyId);


        Task InsertEquipmentMaintenanceLogSiteAudit(EquipmentMaintenanceLogSiteAuditModel objEquipmentMaintenanceLog);
        /// <summary>
        /// The detail read takes one EquipmentMaintenanceLogSiteAuditGetModel holding its filters
        /// and returns a list of models.
        /// </summary>
        Task<List<EquipmentMaintenanceLogSiteAuditModel>> EquipmentMaintenanceLogSiteAuditDetailsAsync(EquipmentMaintenanceLogSiteAuditGetModel EquipmentMaintenanceLogSiteAuditGet);
    }
}
