/*
 * Describes one training schedule: the company, party, site and training type it belongs to, its
 * topic, the trainers as a single id string, the planned dates and times as text, and a cancel
 * flag with a reason.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class TrainingScheduleDto
    {
        public int TrainingScheduleId { get; set; }
        public int CompanyId { get; set; }
        public int PartyId { get; set; }
        public int SiteId { get; set; }
        public int TrainingTypeId { get; set; }
        public string? TrainingTopic { get; set; }
        public string? IdentifiedByInitial { get; set; }
        public string? ScheduledOnString { get; set; }
        /// <summary>
        /// Several trainer ids travel in this one string, while TrainerName carries the matching
        /// text.
        /// </summary>
        public string? TrainerIds { get; set; }
        /// <summary>
        /// Dates and times are kept as four separate strings, so building a full start or end
        /// moment means combining a date string with its time string.
        /// </summary>
        public string? TrainingFromDateString { get; set; }
        public string? TrainingToDateString { get; set; }
        public string? TrainingFromTimeString { get; set; }
        public string? TrainingToTimeString { get; set; }
        /// <summary>
        /// TrainingCancelReason is not tied to TrainingCancel by any check here.
        /// </summary>
        public bool TrainingCancel { get; set; }
        public string? TrainingCancelReason { get; set; }
        public string? CompanyName { get; set; }
        public string? PartyName { get; set; }
        public string? SiteName { get; set; }
        public string? TrainingTypeName { get; set; }
        public string? TrainerName { get; set; }

    }
}
