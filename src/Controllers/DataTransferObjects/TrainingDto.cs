/*
 * Describes one training entry linking a company, party, site, work order, trainee and schedule to
 * a topic and material, with names, a material link and the training period carried as text.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class TrainingDto
    {
        public int TrainingId { get; set; }
        public int CompanyId { get; set; }
        public int PartyId { get; set; }
        public int SiteId { get; set; }
        public int WorkOrderId { get; set; }
        /// <summary>
        /// TraineeId and TrainingScheduleId are non-nullable ints, so an unset value reads as 0,
        /// not null.
        /// </summary>
        public int TraineeId { get; set; }
        public int TrainingScheduleId { get; set; }
        public string? TrainingMaterialName { get; set; }
        public string? TrainingTopic { get; set; }
        /// <summary>
        /// Retraining is a plain bool and defaults to false when a caller leaves it out.
        /// </summary>
        public bool Retraining { get; set; }
        public string? CompanyName { get; set; }
        public string? PartyName { get; set; }
        public string? SiteName { get; set; }
        public string? WorkOrderNo { get; set; }
        public string? EmployeeName { get; set; }
        public string? TrainerName { get; set; }
        public string? TrainingMaterialUrl { get; set; }
        /// <summary>
        /// The period is held only as strings here, so any date parsing or format check happens
        /// outside this type.
        /// </summary>
        public string? TrainingFromDateString { get; set; }
        public string? TrainingToDateString { get; set; }
    }
}
