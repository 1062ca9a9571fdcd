/*
 * Holds a department's id, numeric code and name, with its nature-of-work id and the matching
 * display text.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class DepartmentDto
    {
        public int DepartmentId { get; set; }
        public int DepartmentCode { get; set; }
        public string? DepartmentName { get; set; }
        public int NatureOfWorkId { get; set; }

        public string? NatureOfWork { get; set; } 


    }
}
