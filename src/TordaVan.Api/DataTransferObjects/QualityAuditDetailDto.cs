/*
 * One checking point result within a quality audit, linked through QualityAuditId. CheckingPointId
 * is nullable, while the status and remarks are text.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class QualityAuditDetailDto
    {
        public int QualityAuditDetailId { get; set; }
        public int QualityAuditId { get; set; }
        public int? CheckingPointId { get; set; }
        public string CheckingPoint { get; set; } = null!;
        public string JobDoneStatus { get; set; } = null!;
        public string AuditorRemarks { get; set; } = null!;
    }
}
