/*
 * Carries one employee's profile as a flat set of settable properties with no logic of its own:
 * job and identity fields, personal and family details, statutory and bank numbers, uniform sizes,
 * leave counts and two full address blocks. Almost every date is held as a string, so whoever
 * fills the object sets the format and nothing here parses or checks it. Reference-type properties
 * start as null and value types start at their defaults until set.
 */
namespace TordaVan.Api.DataTransferObjects
{
    public class EmployeeProfileForMobileDto
    {

        /// <summary>
        /// Reads 0 when never set, so an unfilled object can't be told from one whose id is 0 by
        /// this property alone.
        /// </summary>
        public int EmployeeId { get; set; }

        public string EmployeeCode { get; set; }

        public string EmployeeStatus { get; set; }

        public string DesignationName { get; set; }

        public string Gender { get; set; }

        public string MaritalStatus { get; set; }

        public string DateOfBirth { get; set; }

        public string ContactNo { get; set; }

        public string EmergencyContactNo { get; set; }

        public string EmailId { get; set; }

        /// <summary>
        /// Held as a long rather than a string; an unset value reads 0.
        /// </summary>
        public long AadharNo { get; set; }

        public string PanNo { get; set; }

        public string FatherName { get; set; }

        public string MotherName { get; set; }

        public string HusbandName { get; set; }

        public string UniversalAccountNumber { get; set; }

        public string BankAccountNumber { get; set; }

        public string BankName { get; set; }

        public string BankIfscCode { get; set; }

        public string BranchCode { get; set; }

        public string EsiNumber { get; set; }

        public string EpfNumber { get; set; }

        public string EsiStartDate { get; set; }

        public string EpfStartDate { get; set; }

        public string ShoeSize { get; set; }

        public string ShirtSize { get; set; }

        public string PantSize { get; set; }

        /// <summary>
        /// The four leave counts are nullable, so null (no figure given) stays distinct from 0
        /// days.
        /// </summary>
        public int? PaidLeave { get; set; }

        public int? CasualLeave { get; set; }

        public int? SickLeave { get; set; }

        public int? FestivalLeave { get; set; }

        public string DateOfJoining { get; set; }

        public string EmployeeType { get; set; }

        /// <summary>
        /// Nullable bool, so null, true and false are three separate states, unlike
        /// SameAsPermanentAddress below.
        /// </summary>
        public bool? Allocated { get; set; }

        public string DateOfConfirmation { get; set; }

        public string ActiveDate { get; set; }

        public string StatusDate { get; set; }

        public string StatusReason { get; set; }

        public string NomineeName { get; set; }

        public string Religion { get; set; }

        public string EducationalQualification { get; set; }

        public string TechnicalQualification { get; set; }

        public string UANDate { get; set; }

        public string PermanentAddress1 { get; set; }

        public string PermanentAddress2 { get; set; }

        public string PermanentPostOffice { get; set; }

        public string PermanentPoliceStation { get; set; }

        public string PermanentZone { get; set; }

        public string PermanentDistrict { get; set; }

        public string PermanentCity { get; set; }

        public string PermanentArea { get; set; }

        public string PermanentPincode { get; set; }

        public string TemporaryAddress1 { get; set; }

        public string TemporaryAddress2 { get; set; }

        public string TemporaryPostOffice { get; set; }

        public string TemporaryPoliceStation { get; set; }

        public string TemporaryZone { get; set; }

        public string TemporaryDistrict { get; set; }

        public string TemporaryCity { get; set; }

        public string TemporaryArea { get; set; }

        public string TemporaryPincode { get; set; }

        public string PermanentLandmark { get; set; }

        public string TemporaryLandmark { get; set; }

        public string PermanentStateName { get; set; }

        public string PermanentCountryName { get; set; }

        public string TemporaryStateName { get; set; }

        public string TemporaryCountryName { get; set; }

        /// <summary>
        /// A plain bool that reads false unless set; nothing in this class copies the permanent
        /// address values into the Temporary* fields.
        /// </summary>
        public bool SameAsPermanentAddress { get; set; }

        public string FirstName { get; set; }

        public string MiddleName { get; set; }

        public string LastName { get; set; }

        public string NatureOfWork { get; set; }

        public string DepartmentName { get; set; }

        public string EmployeeCategoryName { get; set; }

        public string CompanyName { get; set; }

        /// <summary>
        /// Kept apart from FirstName, MiddleName and LastName; the class does not build one from
        /// the others.
        /// </summary>
        public string EmployeeName { get; set; }

        /// <summary>
        /// Likewise separate from the PermanentAddress1 to PermanentPincode parts; nothing here
        /// joins them.
        /// </summary>
        public string PermanentAddress { get; set; }

        public string TemporaryAddress { get; set; }
    }
}
