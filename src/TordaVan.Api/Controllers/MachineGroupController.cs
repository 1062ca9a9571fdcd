/*
 * Exposes machine groups under api/MachineGroup, passing each request straight to the injected
 * IMachineGroupRepository. One POST action serves both create and update, choosing by whether the
 * posted id is zero. GET, DELETE and the DropDown listing each map to one repository call.
 * Repository exceptions are not caught here and pass on to the ASP.NET Core pipeline.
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
    public class MachineGroupController : ControllerBase
    {
        private readonly IMachineGroupRepository _machineGroupRepo;

        public MachineGroupController(IMachineGroupRepository machineGroupRepository)
        {
            // Fails when the controller is built, not on the first request, if dependency
            // injection supplies no repository.
            _machineGroupRepo = machineGroupRepository ?? throw new ArgumentNullException(nameof(machineGroupRepository));
        }

        /// <summary>  
        /// Get all the MachineGroup  
        /// </summary>  
        [HttpGet]
        public async Task<ActionResult<IEnumerable<Models.MachineGroupModel>>> Get()
        {
            var result = await _machineGroupRepo.GetAll();

            return Ok(result);
        }  

        [HttpGet]
        [Route("{machineGroupId}")]
        public async Task<ActionResult<MachineGroupModel>> GetMachineGroupDetails(int machineGroupId)
        {
            MachineGroupModel machineGroup = await _machineGroupRepo.GetMachineGroupDetails(machineGroupId);

            return machineGroup;
        }

        [HttpPost]
        public async Task Post([FromBody] MachineGroupModel objMachineGroup)
        {
            // An id of 0 marks a new group, so it is inserted. Any other id, such as 12, updates
            // the existing group with that id. The action returns no body on success.
            if (objMachineGroup.MachineGroupId == 0)
            {
                await _machineGroupRepo.InsertMachineGroup(objMachineGroup);
            }
            else
            {
                await _machineGroupRepo.UpdateMachineGroup(objMachineGroup);
            }
        }

        [HttpDelete("{machineGroupId}")]
        public async Task Delete(int machineGroupId)
        {
            await _machineGroupRepo.DeleteMachineGroup(machineGroupId);
        }

        /// <summary>
        /// The literal DropDown segment takes precedence over the {machineGroupId} parameter route,
        /// so GET api/MachineGroup/DropDown reaches this action rather than the details action.
        /// </summary>
        [HttpGet("DropDown")]
        public async Task<ActionResult<IEnumerable<MachineGroupDropDownModel>>> GetMachineGroupForDdl()
        {
            var machineGroup = await _machineGroupRepo.GetMachineGroupForDdl();

            return Ok(machineGroup);
        }
    }
}
