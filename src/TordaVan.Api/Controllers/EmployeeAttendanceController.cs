/*
 * Handles HTTP requests for employee attendance records, delegating each to the injected
 * attendance repository. Reads are by company or by attendance id, deletes are by attendance id,
 * and saving accepts a list that is inserted or updated item by item.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TordaVan.Api.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class EmployeeAttendanceController : ControllerBase
    {
        private readonly IEmployeeAttendanceRepository _employeeAttendanceRepo;

        public EmployeeAttendanceController(IEmployeeAttendanceRepository employeeAttendanceRepository)
        {
            _employeeAttendanceRepo = employeeAttendanceRepository ?? throw new ArgumentException(nameof(employeeAttendanceRepository));
        }

        [HttpGet("List/{companyId}")]
        public async Task<ActionResult<IEnumerable<EmployeeAttendanceDto>>> Get(int companyId)
        {
            var objList = await _employeeAttendanceRepo.GetAll(companyId);
            return objList;
        }

        [HttpGet("{employeeAttendanceId}")]
        public async Task<ActionResult<EmployeeAttendanceUpdateModel>> GetEmployeeAttendanceDetails(int employeeAttendanceId)
        {
            var objEmployeeAttendance = await _employeeAttendanceRepo.GetEmployeeAttendanceDetails(employeeAttendanceId);
            return objEmployeeAttendance;
        }

        [HttpPost]
        public async Task Post([FromBody] List<EmployeeAttendanceModel> objEmployeeAttendance)
        {
            // The first item's AttendanceId picks insert or update for every item, so a mix of new
            // and existing records is all handled one way; for example, a first id of 12 sends a
            // later record with id 0 to update as well. An empty list throws here.
            if (objEmployeeAttendance[0].AttendanceId == 0)
            {
                foreach (var item in objEmployeeAttendance)
                {
                    await _employeeAttendanceRepo.InsertEmployeeAttendance(item);
                }
            }
            else
            {
                // Updates are awaited one after another, so an exception stops the remaining items
                // while the earlier ones have already been passed to the repository.
                foreach (var item in objEmployeeAttendance)
                {
                    await _employeeAttendanceRepo.UpdateEmployeeAttendance(item);
                }
            }
        }

        [HttpDelete("{attendanceId}")]
        public async Task Delete(int attendanceId)
        {
            await _employeeAttendanceRepo.DeleteEmployeeAttendance(attendanceId);
        }
    }
}
