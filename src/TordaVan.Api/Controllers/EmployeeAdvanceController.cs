/*
 * Exposes HTTP endpoints for employee advances, each handing straight off to the injected advance
 * repository with no logic of its own beyond choosing insert or update on save. Lists are scoped
 * by company, while single reads and deletes go by advance id, and no state is kept between
 * requests besides the repository reference.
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
    public class EmployeeAdvanceController : ControllerBase
    {
        private readonly IEmployeeAdvanceRepository _employeeAdvanceRepo;

        public EmployeeAdvanceController(IEmployeeAdvanceRepository employeeAdvanceRepository)
        {
            // A null repository fails construction at once rather than on the first request.
            _employeeAdvanceRepo = employeeAdvanceRepository ?? throw new ArgumentNullException(nameof(employeeAdvanceRepository));
        }

        [HttpGet("List/{companyId}")]
        public async Task<ActionResult<IEnumerable<EmployeeAdvanceDto>>> GetAll(int companyId)
        {
            var objList = await _employeeAdvanceRepo.GetAll(companyId);
            // The list converts implicitly to ActionResult, so it is sent with status 200.
            return objList;
        }

        [HttpGet("{employeeAdvanceId}")]
        public async Task<ActionResult<EmployeeAdvanceModel>> GetEmployeeAdvanceDetails(int employeeAdvanceId)
        {
            var objEmployeeAdvance = await _employeeAdvanceRepo.GetEmployeeAdvanceDetails(employeeAdvanceId);
            return objEmployeeAdvance;
        }

        [HttpPost]
        public async Task Post([FromBody] EmployeeAdvanceModel objEmployeeAdvance)
        {
            // An id of 0 marks a new record; any other value, including a negative one, is treated
            // as an existing advance to update.
            if (objEmployeeAdvance.EmployeeAdvanceId == 0)
            {
                await _employeeAdvanceRepo.InsertEmployeeAdvance(objEmployeeAdvance);
            }
            else
            {
                await _employeeAdvanceRepo.UpdateEmployeeAdvance(objEmployeeAdvance);
            }
        }

        [HttpDelete("{employeeAdvanceId}")]
        public async Task Delete(int employeeAdvanceId)
        {
            await _employeeAdvanceRepo.DeleteEmployeeAdvance(employeeAdvanceId);
        }
    }
}
