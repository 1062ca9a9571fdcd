/*
 * Carries a designation with its category and department, each as id and name, plus the
 * department's nature-of-work text.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class DesignationDto
    {
        public int DesignationId { get; set; }
        public string? DesignationName { get; set; }
        public int EmployeeCategoryId { get; set; }
        public string? EmployeeCategoryName { get; set; }
        public int DepartmentId { get; set; }
        public string? DepartmentName { get; set; }
        public string? NatureOfWork { get; set; }
    }
}
