/*
 * Describes one document attached to an employee: its type id, an optional stored URL, an optional
 * type name and the employee's display name.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class EmployeeDocumentDto
    {
        public int EmployeeDocumentId { get; set; }
        public int EmployeeId { get; set; }
        public int DocumentTypeId { get; set; }
        public string? DocumentUrl { get; set; }
        public string? DocumentTypeName { get; set; }
        public string EmployeeName { get; set; } = null!;
    }
}
