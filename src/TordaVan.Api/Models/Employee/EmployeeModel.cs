/*
 * Defines the full employee record and several narrower employee shapes for dropdowns, muster
 * rolls and attendance lists. On the full record, the birth, ESI start and EPF start dates are
 * non-nullable DateTime, so when unset they default to DateTime.MinValue. The joining,
 * confirmation, active, status and UAN dates are nullable. The smaller shapes repeat the employee
 * id and name, together with only the fields each list carries.
 */
using TordaVan.Api.Models;
using System;

namespace TordaVan.Api.Models
{
    public class EmployeeModel
    {
        public int EmployeeId { get; set; }
        public string EmployeeCode { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public int SiteId { get; set; }
        public string EmployeeStatus { get; set; }
        public int DesignationId { get; set; }
        public string Gender { get; set; }
        public DateTime DateOfBirth { get; set; }
        public string ContactNo { get; set; }
        public string EmailId { get; set; }
        /// <summary>
        /// AadharNo is a long, so any leading zeros in the number are dropped and an unset value is
        /// zero.
        /// </summary>
        public long AadharNo { get; set; }
        public string PanNo { get; set; }
        public string FatherName { get; set; }
        public string MotherName { get; set; }
        public string UniversalAccountNumber { get; set; }
        public string BankAccountNumber { get; set; }
        public string BankName { get; set; }
        public string BankIfscCode { get; set; }
        public string BranchCode { get; set; }
        public string EsiNumber { get; set; }
        public string EpfNumber { get; set; }
        public DateTime EsiStartDate { get; set; }
        public DateTime EpfStartDate { get; set; }
        public string ShoeSize { get; set; }
        public string ShirtSize { get; set; }
        public string PantSize { get; set; }
        /// <summary>
        /// The leave allowances are nullable, so a null value is kept separate from an explicit
        /// zero.
        /// </summary>
        public int? PaidLeave { get; set; }
        public int? CasualLeave { get; set; }
        public int? SickLeave { get; set; }
        public int? FestivalLeave { get; set; }
        public DateTime? DateOfJoining { get; set; }
        /// <summary>
        /// CompanyId is nullable here, while SiteId and DesignationId are plain ints that default
        /// to zero.
        /// </summary>
        public int? CompanyId { get; set; }
        public string EmployeeType { get; set; }

        public DateTime? DateOfConfirmation { get; set; }
        public DateTime? ActiveDate { get; set; }
        public DateTime? StatusDate { get; set; }
        public string StatusReason { get; set; }
        public string NomineeName { get; set; }
        public string Religion { get; set; }
        public string EducationalQualification { get; set; }
        public string TechnicalQualification { get; set; }
        public DateTime? UANDate { get; set; }

    }

    public class EmployeeDropdownModel
    {
        public int EmployeeId { get; set; }
        public string EmployeeName { get; set; }
        public string PayType { get; set; }
        public string Gender { get; set; }
        public int DesignationId { get; set; }
        public string DesignationName { get; set; }
    }
    public class WorkOrderWiseActiveEmployeeDropdownModel
    {
        public int EmployeeId { get; set; }
        public string EmployeeName { get; set; }
    }


    /// <summary>
    /// The attendance tallies are decimals, so fractional values such as 0.5 can be held beside
    /// whole counts.
    /// </summary>
    public class MusterRollEmployeeModel
    {
        public int EmployeeId { get; set; }
        public string EmployeeName { get; set; }
        public decimal Present { get; set; }
        public decimal Absent { get; set; }
        public decimal Leave { get; set; }

        public decimal Holiday { get; set; }
        public decimal WeeklyOff { get; set; }
        public decimal OTHours { get; set; }

        public decimal AttendedDaysOnHoliday { get; set; }
    }

    /// <summary>
    /// DaysAttended is a string while the other tallies are decimals, so it has to be parsed before
    /// any arithmetic.
    /// </summary>
    public class AllocatedEmployeeDDlModelForEmployeeAttendance
    {
        public int EmployeeId { get; set; }
        public string EmployeeName { get; set; }
        public string PayType { get; set; }

        public string DaysAttended { get; set; }
        public decimal PaidLeaveTaken { get; set; }
        public decimal FestivalLeaveAndHolidayTaken { get; set; }
        public decimal WeeklyOffDays { get; set; }
        public decimal OvertimeHours { get; set; }
        public decimal AttendedDaysOnHoliday { get; set; }

        public string DesignationName { get; set; }
    }


    /// <summary>
    /// The string? annotations mark the contact and code fields as possibly null under nullable
    /// analysis. EmployeeName and EmpName are separate properties, and nothing here keeps them in
    /// step.
    /// </summary>
    public class EmployeeDropdownModelCompanyWise
    {
        public int EmployeeId { get; set; }
        public string EmployeeName { get; set; }
        public string? EmailId { get; set; }
        public string? ContactNo { get; set; }
        public string? EmpCode { get; set; }
        public string? EmpName { get; set; }
    }

}
