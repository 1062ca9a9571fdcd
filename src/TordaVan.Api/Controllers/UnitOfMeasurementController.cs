/*
 * Exposes unit-of-measurement records over HTTP. Each request goes straight to the injected
 * repository, and the controller keeps no state besides it. There are routes to list all units,
 * fetch one unit by id, delete by id and list units for a drop-down. A single POST route handles
 * both create and update, and picks between them by the posted UnitId.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TordaVan.Api.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class UnitOfMeasurementController : ControllerBase
    {
        private readonly IUnitOfMeasurementRepository _unitOfMeasurementRepo;

        /// <summary>
        /// The repository is required, so a null one makes construction fail at once instead of at
        /// the first request.
        /// </summary>
        public UnitOfMeasurementController(IUnitOfMeasurementRepository unitOfMeasurementRepository)
        {
            _unitOfMeasurementRepo = unitOfMeasurementRepository ??
                                  throw new System.ArgumentNullException(nameof(unitOfMeasurementRepository));
        }

        
        [HttpGet]
        public async Task<ActionResult<IEnumerable<UnitOfMeasurementModel>>> Get()
        {
            var unitOfMeasurement = await _unitOfMeasurementRepo.GetAll();
            return Ok(unitOfMeasurement);
        }

       
        [HttpGet]
        [Route("{unitOfMeasurementId}")]
        public async Task<ActionResult<UnitOfMeasurementModel>>
            GetUnitOfMeasurementDetails(int unitOfMeasurementId)
        {
            var unitOfMeasurement = await _unitOfMeasurementRepo.GetUnitOfMeasurementDetails(unitOfMeasurementId);
            // The model converts implicitly to ActionResult, so it is returned as-is without going
            // through Ok.
            return unitOfMeasurement;
        }

        
        [HttpPost]
        public async Task Post([FromBody] UnitOfMeasurementModel objUnitOfMeasurement)
        {

            // UnitId 0 marks a new unit, which is inserted. Any other value, including a negative
            // one, is treated as an existing unit to update.
            if (objUnitOfMeasurement.UnitId == 0)
            {
                await _unitOfMeasurementRepo.InsertUnitOfMeasurement(objUnitOfMeasurement);
            }
            else
            {
                await _unitOfMeasurementRepo.UpdateUnitOfMeasurement(objUnitOfMeasurement);
            }
        }

     
        [HttpDelete("{unitOfMeasurementId}")]
        public async Task Delete(int unitOfMeasurementId)
        {
            await _unitOfMeasurementRepo.DeleteUnitOfMeasurement(unitOfMeasurementId);
        }
        [HttpGet("DropDown")]
        public async Task<ActionResult<IEnumerable<UnitOfMeasurementModel>>>
            GetUnitOfMeasurementForDdl()
        {
            var uom = await _unitOfMeasurementRepo.GetUnitOfMeasurementForDdl();
            return Ok(uom);
        }
    }
}
