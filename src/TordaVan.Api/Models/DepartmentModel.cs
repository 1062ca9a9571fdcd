/*
 * Defines a department with a numeric code and a name, linked to a nature of work by id.
 */
using System.ComponentModel.DataAnnotations;

namespace TordaVan.Api.Models
{
    public class DepartmentModel
    {
        public int DepartmentId { get; set; }

        public int DepartmentCode { get; set; }

        public string DepartmentName { get; set; }=null!;
       
        public int NatureOfWorkId { get; set; }
        public int? UserId { get; set; }

    }
}
