/*
 * Carries muster roll attendance in three shapes: a per-employee, per-date record with status and
 * overtime next to decimal tallies of present, absent, leave, holiday, weekly-off and
 * holiday-worked days; a work order with a month and year; and a count of days on holiday with
 * remarks for one muster roll id.
 */
using Microsoft.AspNetCore.Http;
using System;

namespace TordaVan.Api.Models
{
    public class MusterRollModel
    {
        public int MusterRollId { get; set; }
        public int CompanyId { get; set; }
        public int PartyId { get; set; }
        public int SiteId { get; set; }
        public int WorkOrderId { get; set; }
        public int EmployeeId { get; set; }
        public string AttendanceStatus { get; set; } = null!;
        /// <summary>
        /// Nullable, while OTHours below is a plain decimal; this type does not relate the two.
        /// </summary>
        public decimal? OvertimeHours { get; set; }
        public DateTime AttendanceDate { get; set; }
        public int? UserId { get; set; }
        public string EmployeeName { get; set; } = null!;
        /// <summary>
        /// Tallies are decimal, so half days such as 0.5 fit, and they read 0 when unset.
        /// </summary>
        public decimal Present { get; set; }
        public decimal Absent { get; set; }
        public decimal Leave { get; set; }
        public decimal Holiday { get; set; }
        public decimal WeeklyOff { get; set; }
        public decimal AttendedDaysOnHoliday { get; set; }
        public decimal OTHours { get; set; }
    }

    public class MusterRollSummary
    {
        public int WorkOrderId { get; set; }
        public int SummaryMonth { get; set; }
        public int SummaryYear { get; set; } 
    }

    public class MusterRollModelForAttendedDaysOnHoliday
    {
        public int MusterRollId { get; set; }
        public decimal? NoOfDaysOnHoliday { get; set; }
        public string Remarks { get; set; } = null!;
        public int? UserId { get; set; }
    }
}
