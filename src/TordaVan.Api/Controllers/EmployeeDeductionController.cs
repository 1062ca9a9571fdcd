/*
 * Exposes an employee's deduction records under api/EmployeeDeduction and hands every request
 * straight to the injected deduction repository. The controller's only logic is choosing between
 * insert and update on save. Lists are fetched per employee, while reading and deleting go by
 * deduction detail id, and one POST endpoint serves both creating and editing.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TordaVan.Api.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class EmployeeDeductionController : ControllerBase
    {
        private readonly IEmployeeDeductionRepository _employeeDeductionRepo;

        public EmployeeDeductionController(IEmployeeDeductionRepository employeeDeductionRepository)
        {
            // A null repository fails at construction, so no action can run without one.
            _employeeDeductionRepo = employeeDeductionRepository ?? throw new ArgumentException(nameof(employeeDeductionRepository));
        }

        [HttpGet]
        [Route("List/{employeeId}")]
        public async Task<ActionResult<IEnumerable<EmployeeDeductionModel>>> GetAll(int employeeId)
        {
            // The repository's result is sent back as the body of the reply.
            var objEmployeeDeductionDetails = await _employeeDeductionRepo.GetAll(employeeId);
            return objEmployeeDeductionDetails;
        }
        [HttpGet]
        [Route("{deductionDetailId}")]
        public async Task<ActionResult<EmployeeDeductionModel>> GetEmployeeDeductionDetails(int deductionDetailId)
        {
            var response = await _employeeDeductionRepo.GetEmployeeDeductionDetails(deductionDetailId);
            return response;
        }

        [HttpPost]
        public async Task Post([FromBody] EmployeeDeductionModel objEmployeeDeduction)
        {
            // A zero DeductionDetailId marks a new record: id 0 is inserted, while id 7 updates
            // the existing row 7.
            if (objEmployeeDeduction.DeductionDetailId == 0)
            {
                await _employeeDeductionRepo.InsertEmployeeDeduction(objEmployeeDeduction);
            }
            else
            {
                await _employeeDeductionRepo.UpdateEmployeeDeduction(objEmployeeDeduction);
            }
        }

        [HttpDelete("{deductionDetailId}")]
        public async Task Delete(int deductionDetailId)
        {
            await _employeeDeductionRepo.DeleteEmployeeDeduction(deductionDetailId);
        }
    }
}
