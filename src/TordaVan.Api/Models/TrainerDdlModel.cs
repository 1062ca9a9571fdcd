/*
 * Trainer id and name pair for a dropdown.
 */
namespace TordaVan.Api.Models
{
    public class TrainerDdlModel
    {
        public int TrainerId { get; set; }
        public string TrainerName { get; set; } = null!;
    }
}
