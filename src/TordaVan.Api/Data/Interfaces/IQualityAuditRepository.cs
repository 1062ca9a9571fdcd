using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;

namespace TordaVan.Api.Data.Interfaces
{
    public interface IQualityAuditRepository
    {
        Task<List<QualityAuditModel>> GetAll();
        Task<QualityAuditModel?> GetQualityAuditListDetails(int QualityAuditId);
        Task<int> InsertQualityAuditList(QualityAuditModel objQualityAudit);
        Task UpdateQualityAudit(QualityAuditModel objQualityAudit);
        Task DeleteQualityAudit(int IdQualityAuditId);
        Task InsertQualityAuditDetaiLAudit(QualityAuditDetailModel objQualityDetailAudit);
        Task<List<QualityAuditModel>> GetQualityAuditDetailsAsync(int QualityAuditDetailId);
        Task<List<QualityAuditDto>> GetQualityAuditList(int companyId);
        Task<List<QualityAuditDetailDto>> GetQualityAuditDetailList(int qualityAuditId);
    }
}
