/*
 * Holds an employee's profile: names, site, designation, identity and bank details, statutory
 * numbers, uniform sizes, permanent and temporary addresses, and pay rates. Unlike
 * EmployeeForReportDto, it keeps dates as DateTime and adds the rate fields.
 */
using System;

namespace TordaVan.Api.DataTransferObjects
{
    public class EmployeeProfileDto
    {
        public int EmployeeId { get; set; }
        public string EmployeeCode { get; set; } = null!;
        public string FirstName { get; set; } = null!;
        public string? MiddleName { get; set; }
        public string? LastName { get; set; }
        /// <summary>
        /// SiteId is nullable, so an employee with no site is shown as null rather than 0.
        /// DesignationId is a plain int and reads 0 when unset.
        /// </summary>
        public int? SiteId { get; set; }
        public string? SiteName { get; set; }
        public string? EmployeeStatus { get; set; }
        public int DesignationId { get; set; }
        public string? Gender { get; set; }
        /// <summary>
        /// DateOfBirth is a non-nullable DateTime, so an unset value is DateTime.MinValue, while
        /// the ESI and EPF start dates are nullable and can be null.
        /// </summary>
        public DateTime DateOfBirth { get; set; }
        public string? ContactNo { get; set; }
        public string? EmailId { get; set; }
        public long AadharNo { get; set; }
        public string? PanNo { get; set; }
        public string? FatherName { get; set; }
        public string? MotherName { get; set; }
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
        public string? PantSize { get; set; }
        public string DesignationName { get; set; }
        public string? PermanentAddress1 { get; set; }
        public string? PermanentAddress2 { get; set; }
        public string? PermanentCityName { get; set; }
        public string? PermanentPincode { get; set; }
        public string? PermanentPoliceStation { get; set; }
        public string? PermanentPostOffice { get; set; }
        public string? TemporaryAddress1 { get; set; }
        public string? TemporaryAddress2 { get; set; }
        public string? TemporaryCityName { get; set; }
        public string? TemporaryPincode { get; set; }
        public string? TemporaryPoliceStation { get; set; }
        public string? TemporaryPostOffice { get; set; }
        /// <summary>
        /// Every rate and DA amount is a nullable string rather than a number. Any arithmetic on
        /// them needs parsing first, and the caller must handle a null or non-numeric value.
        /// </summary>
        public string? EmployeePfRate { get; set; }
        public string? EmployerPfRate { get; set; }
        public string? EsiRate { get; set; }
        public string? PTaxRate { get; set; }
        public string? BasicRate { get; set; }
        public string? FixedDa { get; set; }
        public string? HraRate { get; set; }
        public string? OverTimeRate { get; set; }
        public string? VariableDa { get; set; }
    }
}
