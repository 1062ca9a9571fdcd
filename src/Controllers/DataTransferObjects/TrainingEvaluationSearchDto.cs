/*
 * Holds one training attendance record with its evaluation, rating, remarks and retraining flag,
 * together with the company, site, work order, topic, trainee and trainer names that sit beside
 * those ids.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class TrainingEvaluationSearchDto
    {
        public int TrainingAttendanceId { get; set; }
        public int CompanyId { get; set; }
        public int PartyId { get; set; }
        public int SiteId { get; set; }
        public int WorkOrderId { get; set; }
        public int TrainingId { get; set; }
        public int TraineeId { get; set; }
        /// <summary>
        /// TrainerIds is a single string that can hold more than one trainer id; its format is not
        /// defined in this type.
        /// </summary>
        public string? TrainerIds { get; set; }
        /// <summary>
        /// EvaluationRating is nullable, so null (not rated) stays distinct from a rating of 0.
        /// </summary>
        public int? EvaluationRating { get; set; }
        public string? Remarks { get; set; }
        public bool RetrainingRequired { get; set; }
        public string? CompanyName { get; set; }
        public string? PartyName { get; set; }
        public string? SiteName { get; set; }
        public string? WorkOrderNo { get; set; }
        public string? TrainingTopic { get; set; }
        public string? TraineeName { get; set; }
        public string? TrainingFromDateString { get; set; }
        public string? TrainingToDateString { get; set; }
        public string? TrainerName { get; set; }
    }
}
