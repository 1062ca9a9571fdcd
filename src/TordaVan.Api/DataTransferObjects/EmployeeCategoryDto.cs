/*
 * Pairs an employee category's id and name with its department id and name, plus a nature-of-work
 * label for display.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class EmployeeCategoryDto
    {
        public int EmployeeCategoryId { get; set; }
        public string EmployeeCategoryName { get; set; } = null!;
        public int DepartmentId {  get; set; }
        public string DepartmentName { get; set;} = null!;
        public string NatureOfWork { get; set; } = null!;
    }

}
