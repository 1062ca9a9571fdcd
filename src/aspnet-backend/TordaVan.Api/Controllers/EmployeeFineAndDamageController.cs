/*
 * Serves api/EmployeeFineAndDamage by passing list, single-record, save and delete requests
 * straight to the injected fine-and-damage repository. Post chooses insert or update from
 * FineAndDamageId, and no action catches repository exceptions. The repository reference set in
 * the constructor is the only shared state.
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
    public class EmployeeFineAndDamageController : ControllerBase
    {
        private readonly IEmployeeFineAndDamageRepository _employeeFineAndDamage;
        public EmployeeFineAndDamageController(IEmployeeFineAndDamageRepository employeeFineAndDamageRepository)
        {
            // Rejecting null makes a missing registration fail at construction rather than inside
            // an action.
            _employeeFineAndDamage = employeeFineAndDamageRepository ?? throw new ArgumentNullException(nameof(employeeFineAndDamageRepository));
        }

        [HttpGet]
        [Route("List/{type}")]
        public async Task<ActionResult<IEnumerable<EmployeeFineAndDamageDto>>> GetAll(string type)
        {
            // type is any route string and is handed to the repository unchanged; nothing here
            // limits its values.
            var contacts = await _employeeFineAndDamage.GetAll(type);
            return Ok(contacts);
        }

        [HttpGet(template: "{fineAndDamageId}")]
        public async Task<ActionResult<EmployeeFineAndDamageModel>> GetEmployeeFineAndDamageDetails(int fineAndDamageId)
        {
            var Dtls = await _employeeFineAndDamage.GetEmployeeFineAndDamageDetails(fineAndDamageId);

            // The model becomes the response body through ActionResult's implicit conversion.
            return Dtls;
        }


        [HttpPost]
        public async Task Post([FromBody] EmployeeFineAndDamageModel objEmployeeFineAndDamage)
        {

            // A FineAndDamageId of 0 means a new entry to insert. Any other value, including a
            // negative one, is treated as an existing id to update.
            if (objEmployeeFineAndDamage.FineAndDamageId == 0)
            {
                await _employeeFineAndDamage.InsertEmployeeFineAndDamage(objEmployeeFineAndDamage);
            }
            else
            {
                await _employeeFineAndDamage.UpdateEmployeeFineAndDamage(objEmployeeFineAndDamage);
            }
        }


        [HttpDelete("{fineAndDamageId}")]
        #region Delete Method Definition
        public async Task Delete(int fineAndDamageId)
        {
            // Returns no body, so the caller sees the same empty response whatever the repository
            // does with an unknown id.
            await _employeeFineAndDamage.DeleteEmployeeFineAndDamage(fineAndDamageId);
        }
        #endregion
    }
}
