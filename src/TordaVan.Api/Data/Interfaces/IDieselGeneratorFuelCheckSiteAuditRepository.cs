/*
 * Fuel check audit contract: a header insert returning an int and a separate detail insert, plus
 * two reads returning typed lists rather than a ResultMessage.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IDieselGeneratorFuelCheckSiteAuditRepository
    {
        Task<int> InsertDieselGeneratorFuelCheckSiteAudit(DieselGeneratorFuelCheckSiteAuditModel objDieselGeneratorFuelCheckSiteAudit);
        Task InsertDieselGeneratorFuelCheckDetailSiteAudit(DieselGeneratorFuelCheckDetailSiteAuditModel DieselGeneratorFuelCheckDetailSiteAudit);
        /// <summary>
        /// Query inputs arrive bundled in a DieselGeneratorFuelCheckSiteAuditGetModel.
        /// </summary>
        Task<List<DieselGeneratorFuelCheckSiteAuditModel>> DieselGeneratorFuelCheckSiteAuditDetailsAsync(DieselGeneratorFuelCheckSiteAuditGetModel DieselGeneratorFuelCheckSiteAuditGet);
        /// <summary>
        /// Detail rows selected by DieselGeneratorId.
        /// </summary>
        Task<List<DieselGeneratorFuelCheckDetailSiteAuditModel>> GetDieselGeneratorFuelCheckSiteAuditDetailsAsync(int DieselGeneratorId);
    }
}
