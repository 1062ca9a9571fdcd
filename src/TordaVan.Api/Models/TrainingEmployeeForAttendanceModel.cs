/*
 * A trainee's id and name within a training, for marking attendance.
 */
namespace TordaVan.Api.Models
{
    public class TrainingEmployeeForAttendanceModel
    {
        public int TrainingId { get; set; }
        public int TraineeId { get; set; }
        public string EmployeeName { get; set; } = null!;
    }
}
