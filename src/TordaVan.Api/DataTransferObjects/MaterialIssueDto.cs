/*
 * Header of a material issue, tying an issue number and date to the requisition it serves.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class MaterialIssueDto
    {
        public int IssueId { get; set; }

        public string? IssueNo { get; set; } = null!;

        public DateTime IssueDate { get; set; }

        public int RequisitionId { get; set; }

        public string RequisitionNo { get; set; }
    }
}
