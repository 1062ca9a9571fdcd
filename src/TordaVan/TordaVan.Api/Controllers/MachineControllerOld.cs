/*
 * Serves the older machine model over HTTP and passes each call to the injected old-style
 * repository, returning its result as is. Unlike the newer machine endpoints, its list and
 * dropdown reads take no company or type filter. They return whatever the repository gives for all
 * machines. Create and update share one POST, as in the other controllers.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Threading.Tasks;

namespace TordaVan.Api.Controllers
{
    /// <summary>
    /// The class name does not end in Controller, so the route token keeps the full name and the
    /// paths start with api/MachineControllerOld.
    /// </summary>
    [Route("api/[controller]")]
    [ApiController]
    public class MachineControllerOld : ControllerBase
    {
        private readonly IMachineRepositoryOld _machinesRepo;
        public MachineControllerOld(IMachineRepositoryOld machinesRepository)
        {
            _machinesRepo = machinesRepository ?? throw new ArgumentNullException(nameof(machinesRepository));
        }

        [HttpGet]
        public async Task<ActionResult<IEnumerable<MachineDtoOld>>> Get()
        {
            var allMachines = await _machinesRepo.GetAll();
            return allMachines;
        }

        [HttpGet()]
        [Route("{machinesId}")]
        public async Task<ActionResult<MachineModelOld>> GetMachinesDetails(int machinesId)
        {
            var machinesDetail = await _machinesRepo.GetMachinesDetails(machinesId);
            return machinesDetail;
        }

        [HttpPost]
        public async Task Post([FromBody] MachineModelOld objMachines)
        {
            // A MachineId of zero inserts a new machine. Any nonzero id updates the stored machine
            // with that id.
            if (objMachines.MachineId == 0)
            {
                await _machinesRepo.InsertMachines(objMachines);
            }
            else
            {
                await _machinesRepo.UpdateMachines(objMachines);
            }
        }

        [HttpDelete("{machinesId}")]
        public async Task Delete(int machinesId)
        {
            await _machinesRepo.DeleteMachines(machinesId);

        }

        /// <summary>
        /// The literal DropDown segment takes precedence over the {machinesId} template, so GET
        /// .../DropDown reaches this action and not a detail lookup.
        /// </summary>
        [HttpGet("DropDown")]
        public async Task<ActionResult<IEnumerable<MachineDropdownModelOld>>> GetMachinesForDdl()
        {
            var allMachines = await _machinesRepo.GetMachinesForDdl();
            return allMachines;
        }

    }
}
