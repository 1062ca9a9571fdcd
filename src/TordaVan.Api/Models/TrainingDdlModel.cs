/*
 * Schedule id and topic pair for picking a training.
 */
namespace TordaVan.Api.Models
{
    public class TrainingDdlModel
    {
        public int TrainingScheduleId { get; set; }
        public string TrainingTopic { get; set; } = null!;
    }
}
