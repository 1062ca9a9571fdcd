/*
 * Exposes machine records over HTTP and hands each request straight to the injected machine
 * repository, returning its result unchanged. List and dropdown reads are filtered by company, and
 * the dropdown also by machine type. Single reads and deletes use a machine id. A single POST both
 * creates and updates, depending on whether the posted id is zero.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using Microsoft.AspNetCore.Mvc;
using Microsoft.IdentityModel.Tokens;
using System.Text.Json;

namespace TordaVan.Api.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class MachineController : ControllerBase
    {
        private readonly IMachineRepository _machineRepo;

        public MachineController(IMachineRepository machineRepository)
        {
            // A null repository makes construction throw, so the actions never run with a null
            // field.
            _machineRepo = machineRepository ?? throw new ArgumentException(nameof(machineRepository));
        }

        [HttpGet("List/{companyId}")]
        public async Task<ActionResult<IEnumerable<MachineDto>>> GetAll(int companyId)
        {
            var allMachine = await _machineRepo.GetAll(companyId);
            // The list converts implicitly into an ActionResult, so the caller gets the
            // repository's list as the response body.
            return allMachine;
        }

        [HttpGet()]
        [Route("{machineId}")]
        public async Task<ActionResult<MachineModel>> GetMachineDetails(int machineId)
        {
            var machineDetail = await _machineRepo.GetMachineDetails(machineId);
            return machineDetail;
        }

        [HttpPost]
        public async Task Post([FromBody] MachineModel objMachine)
        {
            // An id of 0 marks a machine that is not stored yet and is inserted. Any other id,
            // such as 12, updates that machine. Neither path sends the saved record back.
            if (objMachine.MachineId == 0)
            {
                await _machineRepo.InsertMachine(objMachine);
            }
            else
            {
                await _machineRepo.UpdateMachine(objMachine);
            }
        }

        [HttpDelete("{machineId}")]
        public async Task Delete(int machineId)
        {
            await _machineRepo.DeleteMachine(machineId);
        }

        [HttpGet("DropDown/{companyId}/{machineTypeId}")]
        public async Task<ActionResult<IEnumerable<MachineDropdownModel>>> GetMachineForDdl(int companyId , int machineTypeId)
        {
            var machineForDdl = await _machineRepo.GetMachineForDdl(companyId, machineTypeId);
            return machineForDdl;
        }  
    }
}
