/*
 * Defines the data shapes for training evaluation: a full row that joins attendance, scope ids,
 * the rating and display fields for a trainee's schedule; a narrow update that carries only the
 * evaluation result; and a trainee list entry. Ratings are nullable ints, so an attendance that
 * has not been rated holds null. RetrainingRequired defaults to false.
 */
namespace TordaVan.Api.Models
{
    public class TrainingEvaluationModel
    {
        public int TrainingAttendanceId { get; set; }
        public int CompanyId { get; set; }
        public int PartyId { get; set; }
        public int SiteId { get; set; }
        public int WorkOrderId { get; set; }
        public int TrainingId { get; set; }
        public int TraineeId { get; set; }
        /// <summary>
        /// TrainerIds holds its trainer ids in one string rather than in a list.
        /// </summary>
        public string TrainerIds { get; set; }
        public int? EvaluationRating { get; set; }
        public string Remarks { get; set; }
        public bool RetrainingRequired { get; set; }


        public string EmployeeName { get; set; }
        public int TrainingScheduleId { get; set; }
        /// <summary>
        /// The training dates and time are carried as strings, not DateTime values.
        /// </summary>
        public string TrainingFromDateString { get; set; }
        public string TrainingToDateString { get; set; }
        public string TrainingTime { get; set; }
        public string TrainerName { get; set; }
    }

    public class EmployeeTrainingEvaluationModel
    {
        public int TrainingAttendanceId { get; set; }
        public int? EvaluationRating { get; set; }
        public string Remarks { get; set; }
        public bool RetrainingRequired { get; set; }
        public int? EvaluationUserId { get; set; }
    }

    public class EmployeeForTrainingEvaluationModel
    {
        public int TrainingAttendanceId { get; set; }
        public int TraineeId { get; set; }
        public string EmployeeName { get; set; }

    }
}
