/*
 * Holds one employee's data as a flat set of settable properties, and wraps an uploaded file in a
 * separate type. Every string property starts as null despite its non-nullable type, because the
 * null! initializer only silences the compiler's nullable warnings, so readers must still check
 * for null. Seven dates are DateTime? and stay null when absent, while StatusDate and UanDate are
 * plain strings holding whatever text was supplied. The two types are not linked here: ImportExcel
 * only carries the file, and no parsing, mapping or validation happens in this code.
 */
using System;

namespace TordaVan.Api.Models
{
    /// <summary>
    /// A flat record with no nested objects: both addresses are spelled out field by field with
    /// Permanent and Temporary prefixes rather than sharing an address type.
    /// </summary>
    public class ExcelUploadModel
    {
        /// <summary>
        /// Reads 0 when not assigned, since an int has no null state.
        /// </summary>
        public int Id { get; set; }
        public string Company { get; set; } = null!;
        public string EmployeeType { get; set; } = null!;
        public string EmployeeCode { get; set; } = null!;
        public string FirstName { get; set; } = null!;
        public string MiddleName { get; set; } = null!;
        public string LastName { get; set; } = null!;
        /// <summary>
        /// Null means no value was given; a DateTime? does not fall back to DateTime.MinValue the
        /// way a plain DateTime does.
        /// </summary>
        public DateTime? ActiveDate { get; set; }
        public string EmployeeStatus { get; set; } = null!;
        /// <summary>
        /// Kept as a string, so any text is accepted and no date conversion or format check happens
        /// on this field, unlike ActiveDate.
        /// </summary>
        public string StatusDate { get; set; } = null!;
        public string StatusReason { get; set; } = null!;
        public string NatureofWork { get; set; } = null!;
        public string Department { get; set; } = null!;
        public string EmployeeCategory { get; set; } = null!;
        public string Designation { get; set; } = null!;
        public string Religion { get; set; } = null!;
        public string Gender { get; set; } = null!;
        public string MaritalStatus { get; set; } = null!;
        public DateTime? DateOfBirth { get; set; }
        public string ContactNo { get; set; } = null!;
        public string EmailId { get; set; } = null!;
        public string AadharNo { get; set; } = null!;
        public string PanNo { get; set; } = null!;
        public string FatherName { get; set; } = null!;
        public string MotherName { get; set; } = null!;
        public string HusbandName { get; set; } = null!;
        public string NomineeName { get; set; } = null!;
        public string EducationalQualification { get; set; } = null!;
        public string TechnicalQualification { get; set; } = null!;
        public string UniversalAccountNumber { get; set; } = null!;
        /// <summary>
        /// Also text rather than DateTime?, so it gets no date conversion, as with StatusDate.
        /// </summary>
        public string UanDate { get; set; } = null!;
        public string BankAccountNumber { get; set; } = null!;
        public string BankName { get; set; } = null!;
        public string BankIfscCode { get; set; } = null!;
        public string BranchCode { get; set; } = null!;
        public string EsiNumber { get; set; } = null!;
        public string EpfNumber { get; set; } = null!;
        public DateTime? EsiStartDate { get; set; }
        public DateTime? EpfStartDate { get; set; }
        public string ShoeSize { get; set; } = null!;
        public string ShirtSize { get; set; } = null!;
        public string PantSize { get; set; } = null!;
        public DateTime? DateOfJoining { get; set; }
        public DateTime? DateOfConfirmation { get; set; }
        /// <summary>
        /// Reads false when not set; a bool has no separate state for a missing value.
        /// </summary>
        public bool Allocated { get; set; }
        public string PermanentAddress1 { get; set; } = null!;
        public string PermanentAddress2 { get; set; } = null!;
        public string PermanentPostOffice { get; set; } = null!;
        public string PermanentPoliceStation { get; set; } = null!;
        public string PermanentCountry { get; set; } = null!;
        public string PermanentState { get; set; } = null!;
        public string PermanentZone { get; set; } = null!;
        public string PermanentDistrict { get; set; } = null!;
        public string PermanentCity { get; set; } = null!;
        public string PermanentArea { get; set; } = null!;
        public string PermanentPincode { get; set; } = null!;
        public string PermanentLandMark { get; set; } = null!;
        /// <summary>
        /// Only a flag: this type does not copy the Permanent fields into the Temporary ones when
        /// it is true, so the code reading the model decides how to fill or use the Temporary set.
        /// </summary>
        public bool SameAsPermanentAddress { get; set; }
        public string TemporaryAddress1 { get; set; } = null!;
        public string TemporaryAddress2 { get; set; } = null!;
        public string TemporaryPostOffice { get; set; } = null!;
        public string TemporaryPoliceStation { get; set; } = null!;
        public string TemporaryCountry { get; set; } = null!;
        public string TemporaryState { get; set; } = null!;
        public string TemporaryZone { get; set; } = null!;
        public string TemporaryDistrict { get; set; } = null!;
        public string TemporaryCity { get; set; } = null!;
        public string TemporaryArea { get; set; } = null!;
        public string TemporaryPincode { get; set; } = null!;
        public string TemporaryLandMark { get; set; } = null!;
        public string SiteName { get; set; } = null!;
        public string WorkOrderNo { get; set; } = null!;
        public string TemporaryWorkOrderNo { get; set; } = null!;
        public DateTime? WorkOrderDate { get; set; }
    }

    /// <summary>
    /// Wraps a single uploaded file so it can be bound as one property, for example from a
    /// multipart form post in ASP.NET Core.
    /// </summary>
    public class ImportExcel
    {
        /// <summary>
        /// IFormFile exposes the upload's file name, length and content stream; it is null until
        /// model binding or a caller sets it.
        /// </summary>
        public Microsoft.AspNetCore.Http.IFormFile PostedFile { get; set; } = null!;
    }
}
