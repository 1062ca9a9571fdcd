/*
 * Holds one uploaded employee row in which company, department, designation, site and address
 * places are plain text names rather than ids. Dates that may be blank are nullable DateTime, but
 * StatusDate and UanDate are strings and have to be parsed before use. Permanent and temporary
 * addresses are kept as parallel sets of fields, with a nullable flag beside them.
 */
using System;

namespace TordaVan.Api.Models
{
    public class ExcelUploadEmployee
    {
        public int Id { get; set; }
        public string Company { get; set; }
        public string EmployeeType { get; set; }

        public string EmployeeCode { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public DateTime? ActiveDate { get; set; }
        public string EmployeeStatus { get; set; }
        /// <summary>
        /// StatusDate is a string, unlike the nullable DateTime ActiveDate above it, so it keeps
        /// the text exactly as given.
        /// </summary>
        public string StatusDate { get; set; }
        public string StatusReason { get; set; }

        public string NatureofWork { get; set; }
        public string Department { get; set; }
        public string EmployeeCategory { get; set; }
        public string Designation { get; set; }

        public string Religion { get; set; }
        public string Gender { get; set; }
        public string MaritalStatus { get; set; }
        public DateTime? DateOfBirth { get; set; }
        public string ContactNo { get; set; }
        public string EmailId { get; set; }
        /// <summary>
        /// AadharNo is a nullable long here, so a missing number stays null, unlike the
        /// non-nullable long on EmployeeModel, which defaults to zero.
        /// </summary>
        public long? AadharNo { get; set; }
        public string PanNo { get; set; }

        public string FatherName { get; set; }
        public string MotherName { get; set; }
        public string HusbandName { get; set; }
        public string NomineeName { get; set; }

        public string EducationalQualification { get; set; }
        public string TechnicalQualification { get; set; }
        public string UniversalAccountNumber { get; set; }
        public string UanDate { get; set; }

        public string BankAccountNumber { get; set; }
        public string BankName { get; set; }
        public string BankIfscCode { get; set; }
        public string BranchCode { get; set; }

        public string EsiNumber { get; set; }
        public string EpfNumber { get; set; }
        public DateTime? EsiStartDate { get; set; }
        public DateTime? EpfStartDate { get; set; }

        public string ShoeSize { get; set; }
        public string ShirtSize { get; set; }
        public string PantSize { get; set; }

        public DateTime? DateOfJoining { get; set; }
        public DateTime? DateOfConfirmation { get; set; }

        /// <summary>
        /// Allocated and SameAsPermanentAddress are nullable bools, so they can be true, false or
        /// null rather than defaulting to false.
        /// </summary>
        public bool? Allocated { get; set; }

        public string PermanentAddress1 { get; set; }
        public string PermanentAddress2 { get; set; }
        public string PermanentPostOffice { get; set; }
        public string PermanentPoliceStation { get; set; }
        public string PermanentCountry { get; set; }
        public string PermanentState { get; set; }
        public string PermanentZone { get; set; }
        public string PermanentDistrict { get; set; }
        public string PermanentCity { get; set; }
        public string PermanentArea { get; set; }
        /// <summary>
        /// Pincodes are nullable ints, so any leading zeros are lost and a missing pincode is null.
        /// </summary>
        public int? PermanentPincode { get; set; }
        public string PermanentLandMark { get; set; }

        public bool? SameAsPermanentAddress { get; set; }

        public string TemporaryAddress1 { get; set; }
        public string TemporaryAddress2 { get; set; }
        public string TemporaryPostOffice { get; set; }
        public string TemporaryPoliceStation { get; set; }
        public string TemporaryCountry { get; set; }
        public string TemporaryState { get; set; }
        public string TemporaryZone { get; set; }
        public string TemporaryDistrict { get; set; }
        public string TemporaryCity { get; set; }
        public string TemporaryArea { get; set; }
        public int? TemporaryPincode { get; set; }
        public string TemporaryLandMark { get; set; }


        public string SiteName { get; set; }
        public string WorkOrderNo { get; set; }

        /// <summary>
        /// TemporaryWorkOrderNo is a separate field from WorkOrderNo, and nothing here links the
        /// two. WorkOrderDate stays null when it is not given.
        /// </summary>
        public string TemporaryWorkOrderNo { get; set; }
        public DateTime? WorkOrderDate { get; set; }
    }
}
