/*
 * Defines an employee category under a department, carrying both the department id and its name,
 * and a nature of work id.
 */
using System.ComponentModel.DataAnnotations;

namespace TordaVan.Api.Models
{
    public class EmployeeCategoryModel
    {
        public int EmployeeCategoryId { get; set; }

        public string EmployeeCategoryName { get; set; }= null!;
        public int DepartmentId { get; set; }
        public string DepartmentName { get; set; }= null!;
        public int NatureOfWorkId { get; set; }
        public int? UserId { get; set; }

    }
}
