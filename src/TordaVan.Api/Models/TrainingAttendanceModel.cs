/*
 * Attendance of one trainee at one training. It carries company, party, site and work order ids,
 * the attendance status, and display text for the employee, trainer, dates and time.
 */
namespace TordaVan.Api.Models
{
    public class TrainingAttendanceModel
    {
        public int TrainingAttendanceId { get; set; }
        public int CompanyId { get; set; }
        public int PartyId { get; set; }
        public int SiteId { get; set; }
        public int WorkOrderId { get; set; }
        public int TrainingId { get; set; }
        public int TraineeId { get; set; }
        /// <summary>
        /// TrainerIds is one string, not a list. The same string property appears in TrainingModel
        /// and TrainingScheduleModel.
        /// </summary>
        public string TrainerIds { get; set; } = null!;
        public string AttendanceStatus { get; set; } = null!;
        public string EmployeeName { get; set; } = null!;
        public int TrainingScheduleId { get; set; }
        public string TrainingFromDateString { get; set; } = null!;
        public string TrainingToDateString { get; set; } = null!;
        public string TrainingTime { get; set; } = null!;
        public string TrainerName { get; set; } = null!;
        public int? UserId { get; set; }
    }
}
