/*
 * Serves machine log sheets under api/MachineLogSheet: a list for one company, a full list, and
 * creation from form data, each delegating to IMachineLogSheetRepository. Every action wraps its
 * repository call in try/catch. Any exception becomes a 400 response whose body is only the
 * exception message, so callers see failures as bad requests rather than server errors.
 */
using System;
using System.Collections.Generic;

using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using TordaVan.Api.Models;
using TordaVan.Api.Data.Interfaces;

namespace TordaVan.Api.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class MachineLogSheetController : ControllerBase
    {
        private readonly IMachineLogSheetRepository _machineRepo;

        public MachineLogSheetController(IMachineLogSheetRepository machineRepository)
        {
            // Throws at construction when no repository is injected.
            _machineRepo = machineRepository ?? throw new ArgumentNullException(nameof(machineRepository));
        }

        /// <summary>  
        /// Get all the MachineLogSheet of a company  
        /// </summary>  
        [HttpGet]
        [Route("GetMachineLogSheetList/{companyId}")]
        public async Task<ActionResult> GetMachineLogSheetList(int companyId)
        {
            try
            {
                // companyId comes from the route. A segment that is not an integer fails model
                // binding, and [ApiController] answers 400 before this line runs.
                var result = await _machineRepo.GetMachineLogSheetList(companyId);

                return Ok(result);
            }
            catch(Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        /// <summary>  
        /// Get all the MachineLogSheet  
        /// </summary>  
        [HttpGet]
        [Route("List")]
        public async Task<ActionResult> GetAll()
        {
            try
            {
                var result = await _machineRepo.GetAll();

                return Ok(result);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        /// <summary>
        /// [FromForm] binds the model from form fields, such as a multipart post, rather than from
        /// a JSON body. The repository's insert result is returned unchanged in the 200 body.
        /// </summary>
        [HttpPost]
        public async Task<ActionResult> Post([FromForm] MachineLogSheetModel objMachineLogSheet)
        {
            try
            {
                var result = await _machineRepo.InsertMachineLogSheet(objMachineLogSheet);

                return Ok(result);
            }
            catch(Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }
    }
}
