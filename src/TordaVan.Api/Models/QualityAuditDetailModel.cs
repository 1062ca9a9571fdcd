/*
 * One checking point within a quality audit, with its job status and the auditor's remarks. The
 * checking point id is optional.
 */
namespace TordaVan.Api.Models
{
    public class QualityAuditDetailModel
    {
        public int QualityAuditId { get; set; }
        public int? CheckingPointId { get; set; }
        public string CheckingPoint { get; set; } = null!;
        public string JobDoneStatus { get; set; } = null!;
        public string AuditorRemarks { get; set; } = null!;
    }
}
