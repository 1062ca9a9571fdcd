/*
 * A minimum wage amount for a state, nature of work, department and category, valid from one date
 * to an optional end.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class MinimumWageDto
    {
        public int MinimumWageId { get; set; }

        public int StateId { get; set; }

        public decimal MinimumWage { get; set; }

        public DateTime FromDate { get; set; }

        /// <summary>
        /// Nullable, unlike FromDate, so a rate can be carried with no end date.
        /// </summary>
        public DateTime? ToDate { get; set; }
        public int CountryId { get; set; }
        public int NatureofWorkId { get; set; }
        public int DepartmentId { get; set; }
        public int CategoryId { get; set; }
        public string CountryName { get; set; }
        public string StateName { get; set; }
        public string NatureOfWork { get; set; }
        public string DepartmentName { get; set; }
        public string EmployeeCategoryName { get; set; }
    }
}
