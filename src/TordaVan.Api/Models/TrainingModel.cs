/*
 * One trainee's record in a scheduled training at a site and work order. It holds trainer ids, the
 * material name and URL, the date range as text, and a retraining flag.
 */
namespace TordaVan.Api.Models
{
    public class TrainingModel
    {
        public int TrainingId { get; set; }
        public int CompanyId { get; set; }
        public int PartyId { get; set; }
        public int SiteId { get; set; }
        public int WorkOrderId { get; set; }
        public int TrainingScheduleId { get; set; }
        public string TrainingMaterialName { get; set; } = null!;
        public string TrainerIds { get; set; } = null!;
        public int TraineeId { get; set; }
        public string EmployeeName { get; set; } = null!;
        public string TrainingFromDateString { get; set; } = null!;
        public string TrainingToDateString { get; set; } = null!;
        /// <summary>
        /// Retraining is a bool, so it reads as false when not set.
        /// </summary>
        public bool Retraining { get; set; }
        public string TrainingMaterialUrl { get; set; } = null!;
        public int? UserId { get; set; }
    }
}
