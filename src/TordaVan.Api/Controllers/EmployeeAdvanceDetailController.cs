/*
 * Serves read-only HTTP access to the line items of one employee advance, passing the advance id
 * from the route to the injected detail repository and returning its list unchanged.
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
    public class EmployeeAdvanceDetailController : ControllerBase
    {
        private readonly IEmployeeAdvanceDetailRepository _employeeAdvanceDetailRepo;

        public EmployeeAdvanceDetailController(IEmployeeAdvanceDetailRepository employeeAdvanceDetailRepository)
        {
            _employeeAdvanceDetailRepo = employeeAdvanceDetailRepository ?? throw new ArgumentNullException(nameof(employeeAdvanceDetailRepository));
        }

        [HttpGet("List/{employeeAdvanceId}")]
        public async Task<ActionResult<IEnumerable<EmployeeAdvanceDetailModel>>> GetAll(int employeeAdvanceId)
        {
            var objList = await _employeeAdvanceDetailRepo.GetAll(employeeAdvanceId);
            // The repository result is wrapped as a 200 response; nothing is filtered or checked
            // here.
            return objList;
        }
    }
}
