/*
 * Declares the asynchronous contract for quality audits and their detail rows, returning typed DTO
 * lists rather than ResultMessage.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IQualityAuditRepository
    {
        /// <summary>
        /// This header insert hands an int back to the caller, whereas the detail insert below
        /// returns only a Task.
        /// </summary>
        Task<int> InsertQualityAuditList(QualityAuditModel objQualityAudit);
        Task InsertQualityAuditDetaiLAudit(QualityAuditDetailModel objQualityDetailAudit);
        Task<List<QualityAuditDto>> GetQualityAuditList(int companyId);
        Task<List<QualityAuditDetailDto>> GetQualityAuditDetailList(int qualityAuditId);
    }
}
