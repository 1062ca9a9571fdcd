/*
 * Links one employee to one document of a given type by its URL. UserId stays null when it is not
 * supplied.
 */
namespace TordaVan.Api.Models
{
    public class EmployeeDocumentModel
    {
        public int EmployeeDocumentId { get; set; }
        public int EmployeeId { get; set; }
        public int DocumentTypeId { get; set; }
        public string DocumentUrl { get; set; }
        public int? UserId { get; set; }
    }
}
