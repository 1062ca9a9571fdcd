/*
 * Produces the employee attendance report for a work order over a date range, taking all three
 * values from the query string and passing them unchanged to the injected report repository.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;

namespace TordaVan.Api.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class EmployeeAttendanceReportController : ControllerBase
    {
        private readonly IEmployeeAttendanceReportRepository _employeeAttendanceListRepo;

        public EmployeeAttendanceReportController(IEmployeeAttendanceReportRepository employeeAttendanceReportRepository)
        {
            _employeeAttendanceListRepo = employeeAttendanceReportRepository ?? throw new ArgumentNullException(nameof(employeeAttendanceReportRepository));
        }

        [HttpGet("EmployeeAttendanceReport")]
        public async Task<ActionResult> EmployeeAttendanceReportList(int workOrderId, DateTime fromDate, DateTime toDate)
        {
            try
            {
                var objList = await _employeeAttendanceListRepo.EmployeeAttendanceReportList(workOrderId, fromDate, toDate);
                return Ok(objList);
            }
            catch (Exception error)
            {
                return BadRequest(error.Message);
            }
        }
    }
}
