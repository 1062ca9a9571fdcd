/*
 * Offers one read endpoint under api/EmployeeFineAndDamageDetail that lists detail rows for a
 * fine-and-damage record through the injected repository.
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
    public class EmployeeFineAndDamageDetailController : ControllerBase
    {
        private readonly IEmployeeFineAndDamageDetailRepository _employeeFineAndDamageDetailRepo;
        public EmployeeFineAndDamageDetailController(IEmployeeFineAndDamageDetailRepository employeeFineAndDamageDetailRepository)
        {
            // A null repository fails here, when the controller is built, instead of on the first
            // request.
            _employeeFineAndDamageDetailRepo = employeeFineAndDamageDetailRepository ?? throw new ArgumentNullException(nameof(employeeFineAndDamageDetailRepository));
        }

        [HttpGet]
        [Route("List/{fineAndDamageId}")]
        public async Task<ActionResult<IEnumerable<EmployeeFineAndDamageDetailModel>>> GetAll(int fineAndDamageId)
        {
            // fineAndDamageId comes from the List route segment, and the repository's collection
            // is returned with status 200 as received.
            var contacts = await _employeeFineAndDamageDetailRepo.GetAll(fineAndDamageId);
            
            return Ok(contacts);
        }
    }
}
