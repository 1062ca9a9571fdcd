/*
 * One planned training at a site. It holds the type, topic, initials of whoever identified it, a
 * scheduling date, trainers, and an optional date range with from and to times.
 */
namespace TordaVan.Api.Models
{
    public class TrainingScheduleModel
    {
        public int TrainingScheduleId { get; set; }
        public int CompanyId { get; set; }
        public int PartyId { get; set; }
        public int SiteId { get; set; }
        public int TrainingTypeId { get; set; }
        public string TrainingTopic { get; set; } = null!;
        public string IdentifiedByInitial { get; set; } = null!;
        public DateTime ScheduledOn { get; set; }
        public string TrainerIds { get; set; } = null!;
        /// <summary>
        /// The dates are nullable DateTime values while the times are strings, so a time can be set
        /// with no date.
        /// </summary>
        public DateTime? TrainingFromDate { get; set; }
        public DateTime? TrainingToDate { get; set; }
        public string TrainingFromTime { get; set; } = null!;
        public string TrainingToTime { get; set; } = null!;
        public int? UserId { get; set; }
    }
}
