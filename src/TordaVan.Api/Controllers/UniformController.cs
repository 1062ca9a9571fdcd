/*
 * Serves uniform records over HTTP under api/Uniform by handing each request straight to the
 * injected repository and returning its ResultMessage as a 200 response. Every action catches any
 * exception and turns it into a 400 response. The POST action uses the record's id to choose
 * between insert and update.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using Microsoft.AspNetCore.Mvc;

namespace TordaVan.Api.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class UniformController : ControllerBase
    {
        private readonly IUniformRepository _uniformRepo;
        public UniformController(IUniformRepository uniformRepository)
        {
            // Construction fails at once if no repository is supplied, so the actions can call it
            // without null checks.
            _uniformRepo = uniformRepository ?? throw new ArgumentNullException(nameof(uniformRepository));
        }
    

        [HttpGet]
        [Route("List")]
        public async Task<ActionResult> GetAll()
        {
            try
            {
                // Despite its name, this variable holds the result of listing every uniform.
                ResultMessage User = await _uniformRepo.GetAll();
                return Ok(User);
            }
            catch (Exception ex)
            {
                // Only the message text reaches the client, not the exception type or stack trace.
                return BadRequest(ex.Message);
            }
        }

        [HttpGet]
        [Route("{uniformId}")]
        public async Task<ActionResult> GetUniformDetails(int uniformId)
        {
            try
            {
                ResultMessage Uniform = await _uniformRepo.GetUniformDetails(uniformId);
                return Ok(Uniform);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        [HttpPost]
        public async Task<ActionResult> Post([FromBody] UniformModel objUniform)
        {
            try
            {
                // An id of 0 marks a new record for insert, and any other value, including a
                // negative one, goes to update. A null body throws on this read, and the catch
                // turns that into a 400.
                if (objUniform.UniformId == 0)
                {
                    ResultMessage m = await _uniformRepo.InsertUniform(objUniform);
                    return Ok(m);
                }
                else
                {
                    ResultMessage U = await _uniformRepo.UpdateUniform(objUniform);
                    return Ok(U);
                }
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }




        [HttpDelete("{uniformId}")]
        public async Task<ActionResult> DeleteUniform(int uniformId)
        {
            try
            {
                ResultMessage Uniform = await _uniformRepo.DeleteUniform(uniformId);
                return Ok(Uniform);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        /// <summary>
        /// The gender path segment reaches the repository exactly as sent, with no checks here.
        /// </summary>
        [HttpGet("DropDown/{gender}")]
        public async Task<ActionResult> GetUniformForDdl(string gender)
        {
            try
            {
                ResultMessage Uniform = await _uniformRepo.GetUniformForDdl(gender);
                return Ok(Uniform);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

    }
}
