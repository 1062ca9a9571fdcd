/*
 * Returns the employee allocation report for one work order as an HTTP response, forwarding the
 * work order and designation ids to the injected report repository.
 */
using TordaVan.Api.Data.Interfaces;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;

namespace TordaVan.Api.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class EmployeeAllocationReportController : ControllerBase
    {
        private readonly IEmployeeAllocationReportRepository _employeeAllocationReportListRepo;

        public EmployeeAllocationReportController(IEmployeeAllocationReportRepository employeeAllocationReportRepository)
        {
            _employeeAllocationReportListRepo = employeeAllocationReportRepository ?? throw new ArgumentNullException(nameof(employeeAllocationReportRepository));
        }

        [HttpGet("EmployeeAllocationReport/{workOrderId}")]
        public async Task<ActionResult> EmployeeAllocationReportList(int workOrderId, int designationId)
        {
            try
            {
                var objList = await _employeeAllocationReportListRepo.EmployeeAllocationReportList(workOrderId, designationId);
                return Ok(objList);
            }
            catch (Exception error)
            {
                return BadRequest(error.Message);
            }
        }
    }
}
