/*
 * Holds a designation together with its employee category and department, carrying both ids and
 * names; the name strings start as null through null!.
 */
using System.ComponentModel.DataAnnotations;

namespace TordaVan.Api.Models
{
    public class DesignationModel
    {
        public int DesignationId { get; set; }

        public string DesignationName { get; set; }= null!;
        public int EmployeeCategoryId { get; set; }
        public string EmployeeCategoryName { get; set; }= null!;
        public int DepartmentId { get; set; }
        public string DepartmentName { get; set; }= null!;
        public int NatureOfWorkId { get; set; }
        public int? UserId { get; set; }

    }
}
