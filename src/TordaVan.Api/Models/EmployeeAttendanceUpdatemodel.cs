/*
 * Mirrors the fields of EmployeeAttendanceModel for a change, adding EmployeeName and leaving out
 * AbsentDays and UserId.
 */
using System.ComponentModel.DataAnnotations;

namespace TordaVan.Api.Models
{
    public class EmployeeAttendanceUpdateModel
    {
        public int AttendanceId { get; set; }
        public int CompanyId { get; set; }
        public int PartyId { get; set; }

        public int SiteId { get; set; }
        public int WorkOrderId { get; set; }
        public int EmployeeId { get; set; }
        public string PayType { get; set; }
        /// <summary>
        /// Month and year are plain ints; nothing in this class limits them to a valid range, so 13
        /// or 0 would be accepted.
        /// </summary>
        public int AttendanceMonth { get; set; }
        public int AttendanceYear { get; set; }
        public decimal AttendedDays { get; set; }

        public decimal? PaidLeaveTaken { get; set; }
        public decimal? SpecialLeaveTaken { get; set; }
        public decimal? CasualLeaveTaken { get; set; }
        public decimal? SickLeaveTaken { get; set; }
        public decimal? FestivalLeaveAndHolidayTaken { get; set; }
        public decimal WeeklyOffDays { get; set; }
        public decimal? OvertimeHours { get; set; }
        public decimal? AttendedDaysOnHoliday { get; set; }

        /// <summary>
        /// Optional name text carried beside EmployeeId; it is not part of the
        /// EmployeeAttendanceModel shape.
        /// </summary>
        public string? EmployeeName { get; set; }


    }
}
