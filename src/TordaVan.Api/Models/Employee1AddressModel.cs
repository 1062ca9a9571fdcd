/*
 * Holds an employee's permanent and temporary addresses, linked by EmployeeId, plus a flag saying
 * the two are the same and a landmark for each. The flag is stored on its own; nothing in this
 * class copies permanent values into the temporary ones.
 */
using System.ComponentModel.DataAnnotations;

namespace TordaVan.Api.Models
{
    public class EmployeeAddressModel
    {
        public int AddressId { get; set; }
        public int EmployeeId { get; set; }

        // Permanent Address
        public string? PermanentAddress1 { get; set; }= null!;
        public string? PermanentAddress2 { get; set; }= null!;
        public string? PermanentPostOffice { get; set; }= null!;
        public string? PermanentPoliceStation { get; set; }= null!;
        public int? PermanentZoneId { get; set; }
        public int? PermanentSubZoneId { get; set; }
        /// <summary>
        /// PermanentDistrictId and PermanentPincode are non-nullable ints, so when unset they read
        /// as 0 rather than null.
        /// </summary>
        public int PermanentDistrictId { get; set; }
        public int? PermanentCityId { get; set; }
        public int? PermanentAreaId { get; set; }
        public int PermanentPincode { get; set; }

        // Same as permanent
        public bool SameAsPermanentAddress { get; set; }

        // Temporary Address
        public string? TemporaryAddress1 { get; set; }= null!;
        public string? TemporaryAddress2 { get; set; }= null!;
        public string? TemporaryPostOffice { get; set; } = null!;
        public string? TemporaryPoliceStation { get; set; } = null!;
        /// <summary>
        /// Nullable&lt;int&gt; is the same type as int?, so every temporary id and the temporary
        /// pincode may be null.
        /// </summary>
        public Nullable<int> TemporaryZoneId { get; set; } 
        public Nullable<int> TemporarySubZoneId { get; set; } 
        public Nullable<int> TemporaryDistrictId { get; set; } 
        public Nullable<int> TemporaryCityId { get; set; }
        public Nullable<int> TemporaryAreaId { get; set; } 
        public Nullable<int> TemporaryPincode { get; set; }
        //landmark
        public string? PermanentLandmark { get; set; }
        public string? TemporaryLandmark { get; set; }

    }
}
