/*
 * Gathers one employee's identity, site, designation, contact, bank and statutory numbers, uniform
 * sizes, both addresses, deduction rates and pay rates into one flat record. Pincodes and rates
 * here are text, unlike the int pincodes of EmployeeAddressModel and the decimal rates of
 * CompanyDeductionModel.
 */
using System.ComponentModel.DataAnnotations;

namespace TordaVan.Api.Models
{
    public class Employee1Model
    {
        public int EmployeeId { get; set; }
        /// <summary>
        /// null! lets these strings start as null without a compiler warning; each is null until
        /// set.
        /// </summary>
        public string EmployeeCode { get; set; }= null!;
        public string FirstName { get; set; }= null!;
        public string? MiddleName { get; set; }= null!;
        public string LastName { get; set; }= null!;
        
        public int SiteId { get; set; }
        public string? SiteName { get; set; }
        
        public string EmployeeStatus { get; set; }= null!;
        public int DesignationId { get; set; }
        public string Gender { get; set; }= null!;
        public DateTime DateOfBirth { get; set; }
        
        public string ContactNo { get; set; }= null!;
        public string EmailId { get; set; }= null!;
        /// <summary>
        /// Stored as a long, so leading zeros are not kept.
        /// </summary>
        public long AadharNo { get; set; }
        public string PanNo { get; set; }= null!;
        public string FatherName { get; set; }= null!;
        public string MotherName { get; set; }= null!;
        public string UniversalAccountNumber { get; set; }= null!;
        public string BankAccountNumber { get; set; }= null!;
        public string BankName { get; set; }= null!;
        public string BankIfscCode { get; set; }= null!;
        public string BranchCode { get; set; }= null!;
        public string EsiNumber { get; set; }= null!;
        public string EpfNumber { get; set; }= null!;
        /// <summary>
        /// Both start dates are non-nullable, so an unset date reads as DateTime.MinValue.
        /// </summary>
        public DateTime EsiStartDate { get; set; }
        public DateTime EpfStartDate { get; set; }
        public string ShoeSize { get; set; }= null!;
        public string ShirtSize { get; set; }= null!;
        public string PantSize { get; set; }= null!;
        public string? DesignationName { get; set; }= null!;

        /// <summary>
        /// Address lines are flattened here with city names instead of the city, district and area
        /// ids kept in EmployeeAddressModel.
        /// </summary>
        public string? PermanentAddress1 { get; set; }= null!;
        public string? PermanentAddress2 { get; set; }= null!;
        public string? PermanentCityName { get; set; }= null!;
        public string? PermanentPincode { get; set; }= null!;
        public string? PermanentPoliceStation { get; set; }= null!;
        public string? PermanentPostOffice { get; set; }= null!;
        public string? TemporaryAddress1 { get; set; }= null!;
        public string? TemporaryAddress2 { get; set; }= null!;
        public string? TemporaryCityName { get; set; }= null!;
        public string? TemporaryPincode { get; set; }= null!;
        public string? TemporaryPoliceStation { get; set; }= null!;
        public string? TemporaryPostOffice { get; set; }= null!;

        /// <summary>
        /// These rates need parsing before any arithmetic, and an unset one is null.
        /// </summary>
        public string? EmployeePfRate { get; set; }= null!;
        public string? EmployerPfRate { get; set; }= null!;
        public string? EsiRate { get; set; }= null!;
        public string? PTaxRate { get; set; }= null!;

        /// <summary>
        /// Pay rates are non-nullable strings as well, so they must be parsed to be used as
        /// numbers.
        /// </summary>
        public string BasicRate { get; set; }= null!;
        public string FixedDa { get; set; }= null!;
        public string HraRate { get; set; }= null!;
        public string OverTimeRate { get; set; }= null!;
        public string VariableDa { get; set; }= null!;


    }
}
