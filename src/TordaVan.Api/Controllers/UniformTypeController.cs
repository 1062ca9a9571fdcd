/*
 * Serves uniform types under api/UniformType by passing each request to the injected repository.
 * Unlike the uniform controller, it catches nothing, so repository exceptions leave these actions
 * unhandled. Post and Delete return no body, so their success is an empty response.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using Microsoft.AspNetCore.Mvc;

namespace TordaVan.Api.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class UniformTypeController : ControllerBase
    {
        private readonly IUniformTypeRepository _uniformTypeRepo;

        public UniformTypeController(IUniformTypeRepository uniformTypeRepository)
        {
            // Construction fails at once if the repository is missing.
            _uniformTypeRepo = uniformTypeRepository ?? throw new ArgumentNullException(nameof(uniformTypeRepository));
        }

        [HttpGet]
        public async Task<ActionResult<IEnumerable<UniformTypeModel>>> Get()
        {
            var list = await _uniformTypeRepo.GetAll();
            return Ok(list);
        }

        [HttpGet("{UniformTypeId}")]
        public async Task<ActionResult<UniformTypeModel>> GetUniformType(int UniformTypeId)
        {
            var UniformType = await _uniformTypeRepo.GetUniformTypeById(UniformTypeId);
            // The model converts implicitly to ActionResult, which returns it as the response
            // body.
            return UniformType;
        }

        [HttpPost]
        public async Task Post([FromBody] UniformTypeModel objUniformType)
        {
            // An id of 0 means insert, and any other id means update. There is no check that the
            // record exists.
            if (objUniformType.UniformTypeId == 0)
            {
                await _uniformTypeRepo.InsertUniformType(objUniformType);
            }
            else
            {
                await _uniformTypeRepo.UpdateUniformType(objUniformType);
            }
        }
        [HttpDelete("{UniformTypeId}")]
        public async Task Delete(int UniformTypeId)
        {
            await _uniformTypeRepo.DeleteUniformType(UniformTypeId);
        }
        /// <summary>
        /// Literal route segments outrank parameters, so api/UniformType/dropdown reaches this
        /// action and not GetUniformType.
        /// </summary>
        [HttpGet("dropdown")]
        public async Task<ActionResult<IEnumerable<UniformTypeModel>>> GetUniformTypeForDdl()
        {
            var list = await _uniformTypeRepo.GetUniformTypeForDdl();
            return Ok(list);
        }
    }
}
