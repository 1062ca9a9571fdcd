/*
 * One training type's id and name, with an optional UserId.
 */
namespace TordaVan.Api.Models
{
    public class TrainingTypeModel
    {
        public int TrainingTypeId { get; set; }
        public string TrainingTypeName { get; set; } = null!;
        public int? UserId { get; set; }
    }
}
