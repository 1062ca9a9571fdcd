/*
 * Links a trainee to a training by ids and carries the employee's name and email.
 */
namespace TordaVan.Api.Models
{
    public class AllocatedEmployeeTrainingModel
    {
        public int TrainingId { get; set; }
        public int TraineeId { get; set; }
        public string EmployeeName { get; set; } = null!;
        public string EmailId { get; set; } = null!;
    }
}
