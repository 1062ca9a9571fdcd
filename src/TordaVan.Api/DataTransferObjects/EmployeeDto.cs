/*
 * Carries a full employee profile as one flat object: personal, statutory, bank, leave,
 * employment, category and two addresses, next to display names for the ids they refer to. Many
 * dates appear twice, once as a DateTime and once as a string. Nothing here converts between the
 * two forms, so the code that fills the object must keep them in step. A second, small class
 * carries only an employee id and a company id.
 */
using System;

namespace TordaVan.Api.DataTransferObjects
{
    /// <summary>
    /// Ids such as DesignationId, PermanentDistrictId or SiteId sit beside matching name properties
    /// such as DesignationName, PermanentDistrict or SiteName; setting one never updates the other.
    /// </summary>
    public class EmployeeDto
    {
        public int EmployeeId { get; set; }
        /// <summary>
        /// The null! initializer only quiets the compiler's nullable warnings; the property is
        /// still null after construction until a caller assigns it.
        /// </summary>
        public string EmployeeCode { get; set; } = null!;
        public string FirstName {  get; set;} = null!;
        public string? MiddleName { get; set; }
        public string? LastName { get; set; }
        public int? SiteId { get; set; }
        public string? EmployeeStatus { get; set; }
        public int DesignationId { get; set; }
        public string? Gender {  get; set; }
        public string? MaritalStatus { get; set; }
        /// <summary>
        /// This is non-nullable, so an unset value is DateTime.MinValue rather than null, unlike
        /// the other DateTime? fields.
        /// </summary>
        public DateTime DateOfBirth {  get; set; }
        public string ContactNo { get; set; }
        public string? EmergencyContactNo { get; set; }
        public string? EmailId { get; set; }
        /// <summary>
        /// AadharNo is stored as a long, so it holds digits only and is 0 when not set.
        /// </summary>
        public long AadharNo { get; set; }
        public string? PanNo { get; set; }
        public string? FatherName { get; set; }
        public string? MotherName { get; set; }
        public string? HusbandName { get; set; }
        public string? UniversalAccountNumber { get; set; }
        public string? BankAccountNumber { get; set; }
        public string? BankName { get; set; }
        public string? BankIfscCode { get; set; }
        public string? BranchCode { get; set; }
        public string? EsiNumber { get; set; }
        public string? EpfNumber { get; set; } = null!;
        public DateTime? EsiStartDate { get; set; }
        public DateTime? EpfStartDate { get; set; }
        public string? ShoeSize { get; set; }
        public string? ShirtSize { get; set; }
        public string? PantSize { get;set; }
        /// <summary>
        /// Leave entitlements are int?, so they hold whole days only, and null stays distinct from
        /// zero.
        /// </summary>
        public int? PaidLeave { get; set; }
        public int? CasualLeave { get; set; }
        public int? SickLeave { get; set; }
        public int? FestivalLeave { get; set; }
        public DateTime? DateOfJoining { get; set; }
        public int? CompanyId {  get; set; }
        public string? EmployeeType { get; set; } = null!;
        public DateTime? DateOfConfirmation { get; set; }
        public DateTime? ActiveDate {  get; set; }
        public DateTime? StatusDate { get; set; }
        public string? StatusReason { get; set; }
        public string? NomineeName { get; set; }
        public string? Religion { get; set; }
        public string? EducationalQualification { get; set; }
        public string? TechnicalQualification { get; set; }
        public DateTime? UANDate { get; set; }
        /// <summary>
        /// EmployeeCategoryId, DepartmentId and NatureOfWorkId are plain ints, so an unset value is
        /// 0, not null.
        /// </summary>
        public int EmployeeCategoryId {  get; set; }
        public string EmployeeCategoryName { get; set; }
        public int DepartmentId { get; set; }
        public int NatureOfWorkId { get; set; }
        public string? DepartmentName { get; set; }
        public string? NatureOfWork { get; set; }
        public int AddressId {  get; set; }
        public string? PermanentAddress1 {  get; set; }
        public string? PermanentAddress2 {  get; set; }
        public string? PermanentPostOffice {  get; set; }
        public string? PermanentPoliceStation { get; set; }
        public int? PermanentZoneId { get; set; }
        public int? PermanentSubZoneId {  get; set; }
        /// <summary>
        /// The permanent district, state, country and pincode are non-nullable, while their
        /// temporary counterparts are nullable, so only the temporary address can be fully absent.
        /// </summary>
        public int PermanentDistrictId { get; set; }
        public int? PermanentCityId { get; set; }
        public int? PermanentAreaId { get; set; }
        public int PermanentPincode { get; set; }
        /// <summary>
        /// This flag is only stored; nothing here copies the permanent fields into the temporary
        /// ones when it is true.
        /// </summary>
        public bool SameAsPermanentAddress { get; set; }
        public string? TemporaryAddress1 { get; set; }
        public string? TemporaryAddress2 { get; set; }
        public string? TemporaryPostOffice { get; set; }
        public string? TemporaryPoliceStation { get; set; }
        public int? TemporaryZoneId { get; set; }
        public int? TemporarySubZoneId { get; set; }
        public int? TemporaryDistrictId {  get; set; }
        public int? TemporaryCityId { get; set; }
        public int? TemporaryAreaId { get; set; }
        public int? TemporaryPincode { get; set; }
        public int? TemporaryStateId { get; set; }
        public int? TemporaryCountryId { get; set; }
        public string DesignationName { get; set; }
        public string? PermanentDistrict { get; set; }
        public string? TemporaryDistrict { get; set; } = null!;
        public string? PermanentZone { get; set; }
        public string? TemporaryZone { get; set; }
        public string? PermanentCityName { get; set; }
        public string? TemporaryCityName { get; set; }
        public string? PermanentArea { get; set; }
        public string? TemporaryArea { get; set; }
        public string? SiteName { get; set; }
        public int PermanentStateId { get; set; }
        public int PermanentCountryId { get; set; }
        public string? PermanentLandmark { get; set; }
        public string? TemporaryLandmark { get; set; }
        /// <summary>
        /// Only DateOfBirthString is non-nullable among the text dates, matching the non-nullable
        /// DateOfBirth.
        /// </summary>
        public string DateOfBirthString {  get; set; } = null!;
        public string? EsiStartDateString { get; set; }
        public string? EpfStartDateString { get; set; }
        public string? DateOfJoiningString { get; set; }
        public string? DateOfConfirmationString { get;set; }
        public string? ActiveDateString { get; set; }
        public string? StatusDateString { get; set; }
        public string? UANDateString { get; set; }
        public string CompanyName { get; set; }
        public string? PermanentCountry { get; set; }
        public string? TemporaryCountry { get; set; }
        public string? PermanentStateName { get; set; }
        public string? TemporaryStateName {  get; set; }
        public string? PermanentSubZoneName {  get; set; }
        public string? TemporarySubZoneName { get; set; }
        /// <summary>
        /// EmployeeName is a separate display string; it is not computed from FirstName, MiddleName
        /// and LastName.
        /// </summary>
        public string EmployeeName { get; set; } = null!;
        public int? UserId {  get; set; }
    }

    /// <summary>
    /// Carries only the two ids, with no other employee fields.
    /// </summary>
    public class TemporaryEmployeeStatusUpdateModel
    {
        public int EmployeeId { get; set; }
        public int CompanyId { get; set; }
    }
}
