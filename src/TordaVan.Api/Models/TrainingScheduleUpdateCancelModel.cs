/*
 * Marks a training schedule as cancelled or not, with the reason as text.
 */
namespace TordaVan.Api.Models
{
    public class TrainingScheduleUpdateCancelModel
    {
        public int TrainingScheduleId { get; set; }
        public bool TrainingCancel { get; set; }
        public string TrainingCancelReason { get; set; } = null!;
    }
}
