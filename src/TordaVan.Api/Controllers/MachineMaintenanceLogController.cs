/*
 * Serves machine maintenance logs under api/MachineMaintenanceLog: a list for one company, a full
 * list, one log by id, and creation from posted form data. Each action delegates to
 * IMachineMaintenanceLogRepository and turns any exception into a 400 response that carries only
 * the exception message. Successful reads return the repository result in a 200 response. Creation
 * wraps the insert result together with a fixed confirmation message.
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
    public class MachineMaintenanceLogController : ControllerBase
    {
        private readonly IMachineMaintenanceLogRepository _machineMaintenanceLogRepo;

        public MachineMaintenanceLogController(IMachineMaintenanceLogRepository machineMaintenanceLogRepository)
        {
            // Guards against a missing repository when the controller is built.
            _machineMaintenanceLogRepo = machineMaintenanceLogRepository ?? throw new ArgumentNullException(nameof(machineMaintenanceLogRepository));
        }
        /// <summary>  
        /// Get all the MachineMaintenanceLog of a company  
        /// </summary>  
        [HttpGet]
        [Route("MachineMaintenanceLogList/{companyId}")]
        public async Task<ActionResult> GetMachineMaintenanceLogList(int companyId)
        {
            try
            {
                var result = await _machineMaintenanceLogRepo.GetMachineMaintenanceLogList(companyId);

                return Ok(result);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        /// <summary>  
        /// Get all the MachineMaintenanceLog  
        /// </summary>  
        [HttpGet]
        [Route("List")]
        public async Task<ActionResult> GetAll()
        {
            try
            {
                var result = await _machineMaintenanceLogRepo.GetAll();

                return Ok(result);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        /// <summary>  
        /// Get the machinemaintenancelog details  
        /// </summary>  
        [HttpGet]
        [Route("{MaintenanceLogId}")]
        public async Task<ActionResult> GetMachineMaintenanceLogDetails(int MaintenanceLogId)
        {
            // GET api/MachineMaintenanceLog/List matches GetAll's literal List route ahead of this
            // parameter route. Only other single segments reach this action as MaintenanceLogId,
            // and non-integers are rejected with a 400 during binding.
            try
            {
                var result = await _machineMaintenanceLogRepo.GetMachineMaintenanceLogDetails(MaintenanceLogId);

                return Ok(result);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        [HttpPost]
        public async Task<ActionResult> Post([FromForm] MachineMaintenanceLogModel objMachineMaintenanceLog)
        {
            try
            {
                // The model is bound from form fields, not JSON. On success the 200 body is an
                // anonymous object holding this insert result and a fixed confirmation message.
                var result = await _machineMaintenanceLogRepo.InsertMachineMaintenanceLog(objMachineMaintenanceLog);

                return Ok(new { result, message = "Machine Maintenance Log Submitted Successfully !!"});
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }
    }
}
