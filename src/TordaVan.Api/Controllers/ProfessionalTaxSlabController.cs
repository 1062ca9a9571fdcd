/*
 * Offers create, read, update and delete for professional tax slabs, plus a per-state list for
 * drop-downs, each action handing its work to one injected repository. A single POST serves both
 * insert and update: a PtaxSlabId of 0 marks a new slab. Unlike the report controllers, these
 * actions catch no exceptions, so repository errors reach the framework's own error handling.
 */
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using Microsoft.AspNetCore.Mvc;


namespace TordaVan.Api.Controllers
{

    [Route("api/[controller]")]
    [ApiController]
    public class ProfessionalTaxSlabController : ControllerBase
    {
        private readonly IProfessionalTaxSlabRepository _professionalTaxSlabRepo;
        public ProfessionalTaxSlabController(IProfessionalTaxSlabRepository professionalTaxSlabRepository)
        {
            // The constructor throws if no repository is supplied.
            _professionalTaxSlabRepo = professionalTaxSlabRepository ?? throw new ArgumentException(nameof(professionalTaxSlabRepository));
        }

        [HttpGet]
        public async Task<ActionResult<IEnumerable<ProfessionalTaxSlabDto>>> Get()
        {
            var model = await _professionalTaxSlabRepo.GetAll();
            return Ok(model);
        }

        [HttpGet]
        [Route("{ptaxSlabId}")]
        public async Task<ActionResult<ProfessionalTaxSlabDto>> GetProfessionalTaxSlabDetails(int ptaxSlabId)
        {
            var model = await _professionalTaxSlabRepo.GetProfessionalTaxSlabDetails(ptaxSlabId);
            // The DTO is returned directly and converted to the action result, with no extra check
            // on what the repository found.
            return model;
        }

        [HttpPost]
        public async Task Post([FromBody] ProfessionalTaxSlabModel objProfessionalTaxSlab)
        {
            // For example, a body with PtaxSlabId 0 is inserted, while one with PtaxSlabId 5
            // updates slab 5.
            if (objProfessionalTaxSlab.PtaxSlabId == 0)
            {
                await _professionalTaxSlabRepo.InsertProfessionalTaxSlab(objProfessionalTaxSlab);
            }
            else
            {
                await _professionalTaxSlabRepo.UpdateProfessionalTaxSlab(objProfessionalTaxSlab);

            }

        }

        [HttpDelete("{ptaxSlabId}")]
        public async Task Delete(int ptaxSlabId)
        {
            await _professionalTaxSlabRepo.DeleteProfessionalTaxSlab(ptaxSlabId);

        }

        [HttpGet("DropDown/{stateId}")]
        public async Task<ActionResult<IEnumerable<ProfessionalTaxSlabDropDownModel>>> 
                GetProfessionalTaxSlabForDdl(int stateId)
        {
            // stateId comes from the path and limits the list to slabs for that state.
            var model = await _professionalTaxSlabRepo.GetProfessionalTaxSlabForDdl(stateId);
            return Ok(model);
        }

    }

}
