namespace TordaVan.Api.Models
{
    public class ServiceTypeModel
    {
        public int ServiceTypeId { get; set; }
        public string ServiceTypeName { get; set; } = null!;
        public int? UserId { get; set; }
    }
}
