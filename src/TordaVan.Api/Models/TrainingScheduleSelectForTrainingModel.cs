/*
 * Display view of a training schedule. The trainer name and email, date range and time are
 * formatted strings alongside the topic, and TrainerIds is its only id field.
 */
namespace TordaVan.Api.Models
{
    public class TrainingScheduleSelectForTrainingModel
    {
        public string TrainerIds { get; set; } = null!;
        public string TrainingFromDateString { get; set; } = null!;
        public string TrainingToDateString { get; set; } = null!;
        public string TrainerName { get; set; } = null!;
        public string TrainingTime { get; set; } = null!;
        public string TrainingTopic { get; set; } = null!;
        public string TrainerEmail { get; set; } = null!;
    }
}
