/*
 * Exposes HTTP endpoints for assigning employees, delegating each call to the injected allocation
 * repository. Lists come per company or per site, single reads and deletes go by allocation id,
 * and saving takes a batch that is inserted or updated one item at a time.
 */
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
    public class EmployeeAllocationController : ControllerBase
    {
        private readonly IEmployeeAllocationRepository _employeeAllocationRepo;

        public EmployeeAllocationController(IEmployeeAllocationRepository employeeAllocationRepository)
        {
            _employeeAllocationRepo = employeeAllocationRepository ?? throw new ArgumentException(nameof(employeeAllocationRepository));
        }

        [HttpGet("List/{companyId}")]
        public async Task<ActionResult<IEnumerable<EmployeeAllocationDto>>> Get(int companyId)
        {
            var objList = await _employeeAllocationRepo.GetAll(companyId);
            return objList;
        }

        [HttpGet("{employeeAllocationId}")]
        public async Task<ActionResult<EmployeeAllocationModel>> GetEmployeeAllocationDetails(int employeeAllocationId)
        {
            var objEmployeeAllocation = await _employeeAllocationRepo.GetEmployeeAllocationDetails(employeeAllocationId);
            return objEmployeeAllocation;
        }

        /// <summary>
        /// The route segment name SiteId matches the parameter name, which is what lets binding
        /// fill it.
        /// </summary>
        [HttpGet("AllocatedEmployeeList/{SiteId}")]
        public async Task<ActionResult<IEnumerable<EmployeeAllocationDto>>> GetAllocatedEmployee(int SiteId)
        {
            var objEmployeeAllocation = await _employeeAllocationRepo.GetAllocatedEmployee(SiteId);
            return objEmployeeAllocation;
        }

        [HttpPost]
        public async Task Post([FromBody] List<EmployeeAllocationDto> objEmployeeAllocation)
        {
            // Only the first item's AllocationId decides the mode for the whole batch: with items
            // whose ids are 0 and 7, both go to insert. An empty list throws when element 0 is
            // read.
            if (objEmployeeAllocation[0].AllocationId == 0)
            {
                // Items are awaited in order, so a failing item stops the loop after the items
                // before it have already been sent to the repository.
                foreach (var item in objEmployeeAllocation)
                {
                    await _employeeAllocationRepo.InsertEmployeeAllocation(item);
                }
            }
            else
            {
                foreach (var item in objEmployeeAllocation)
                {
                    await _employeeAllocationRepo.UpdateEmployeeAllocation(item);
                }
            }
        }

        [HttpDelete("{employeeAllocationId}")]
        public async Task Delete(int employeeAllocationId)
        {
            await _employeeAllocationRepo.DeleteEmployeeAllocation(employeeAllocationId);
        }
    }
}
