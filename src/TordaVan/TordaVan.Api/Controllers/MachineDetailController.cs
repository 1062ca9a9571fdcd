/*
 * Manages detail rows that belong to a machine and delegates every request to the injected detail
 * repository. The list read is keyed by the parent machine's id, while single reads and deletes
 * use the detail row's own id. Writes go through two POST routes that reach different repository
 * update methods, so callers must pick the route with care.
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
    public class MachineDetailController : ControllerBase
    {
        private readonly IMachineDetailRepository _machineDetailRepo;

        public MachineDetailController(IMachineDetailRepository machineDetailRepository)
        {
            _machineDetailRepo = machineDetailRepository ?? throw new ArgumentException(nameof(machineDetailRepository));
        }

        /// <summary>
        /// The id here belongs to the parent machine, for example 7 in api/MachineDetail/List/7,
        /// not to a detail row.
        /// </summary>
        [HttpGet]
        [Route("List/{machineId}")]
        public async Task<ActionResult<IEnumerable<MachineDetailDto>>> GetAll(int machineId)
        {
            var allMachineDetail = await _machineDetailRepo.GetAll(machineId);
            return allMachineDetail;
        }

        [HttpGet]
        [Route("{machineDetailId}")]
        public async Task<ActionResult<MachineDetailModel>> GetMachineDetailDetails(int machineDetailId)
        {
            var machineDetail = await _machineDetailRepo.GetMachineDetailDetails(machineDetailId);
            return machineDetail;
        }

        [HttpPost]
        public async Task Post([FromBody] MachineDetailModel objMachineDetail)
        {
            // With an id of 0 the row is inserted. A nonzero id goes to UpdateMachineDetailMPR,
            // not to the UpdateMachineDetail method that the Update route calls.
            if (objMachineDetail.MachineDetailId == 0)
            {
                await _machineDetailRepo.InsertMachineDetail(objMachineDetail);
            }
            else
            {
                await _machineDetailRepo.UpdateMachineDetailMPR(objMachineDetail);
            }
        }

        /// <summary>
        /// Always updates through UpdateMachineDetail whatever the id, so a zero id is not turned
        /// into an insert here.
        /// </summary>
        [HttpPost("Update")]
        public async Task UpdateMachineDetail([FromBody] MachineDetailModel objMachineDetail)
        {
            await _machineDetailRepo.UpdateMachineDetail(objMachineDetail);
        }

        [HttpDelete("{machineDetailId}")]
        public async Task Delete(int machineDetailId)
        {
            await _machineDetailRepo.DeleteMachineDetail(machineDetailId);
        }
    }
}
