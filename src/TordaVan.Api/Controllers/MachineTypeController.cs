/*
 * Exposes machine types under api/MachineType, handing each request to IMachineTypeRepository.
 * POST both creates and updates, inserting when the posted MachineTypeId is 0. The DropDown route
 * lists types filtered by a machine group id taken from the URL. Repository exceptions are not
 * caught here and pass to the ASP.NET Core pipeline.
 */
using System;
using System.Collections.Generic;

using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using TordaVan.Api.Models;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;

namespace TordaVan.Api.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class MachineTypeController : ControllerBase
    {
        private readonly IMachineTypeRepository _machineTypeRepo;

        public MachineTypeController(IMachineTypeRepository machineTypeRepository)
        {
            _machineTypeRepo = machineTypeRepository ?? throw new ArgumentNullException(nameof(machineTypeRepository));
        }

        /// <summary>  
        /// Get all the MachineType  
        /// </summary>  
        [HttpGet]
        public async Task<ActionResult<IEnumerable<MachineTypeDto>>> GetAll()
        {
            var lstMachineType = await _machineTypeRepo.GetAll();

            return Ok(lstMachineType);
        }

        [HttpGet]
        [Route("{machineTypeId}")]
        public async Task<ActionResult<MachineTypeModel>> GetMachineTypeDetails(int machineTypeId)
        {
            // The model is returned through the implicit conversion to
            // ActionResult<MachineTypeModel>, so it is serialized as the 200 response body.
            MachineTypeModel machineType = await _machineTypeRepo.GetMachineTypeDetails(machineTypeId);

            return machineType;
        }

        [HttpPost]
        public async Task Post([FromBody] MachineTypeModel objMachineType)
        {
            // A zero id means the type is new and is inserted. A nonzero id such as 5 updates that
            // existing type. The action returns no body on success.
            if (objMachineType.MachineTypeId == 0)
            {
                await _machineTypeRepo.InsertMachineType(objMachineType);
            }
            else
            {
                await _machineTypeRepo.UpdateMachineType(objMachineType);
            }
        }

        [HttpDelete("{machineTypeId}")]
        public async Task Delete(int machineTypeId)
        {
            await _machineTypeRepo.DeleteMachineType(machineTypeId);
        }

        /// <summary>
        /// This route has two segments, DropDown and an id, so it never clashes with the
        /// single-segment {machineTypeId} details route.
        /// </summary>
        [HttpGet("DropDown/{machineGroupId}")]
        public async Task<ActionResult<IEnumerable<MachineTypeDropDownModel>>> GetMachineTypeForDdl(int machineGroupId)
        {
            var machineType = await _machineTypeRepo.GetMachineTypeForDdl(machineGroupId);

            return Ok(machineType);
        }
    }
}
