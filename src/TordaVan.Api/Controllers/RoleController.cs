/*
 * Exposes role list, single-role lookup, insert-or-update, delete and dropdown data, each
 * delegated to the injected role repository. Results are returned bare in a 200 response rather
 * than in the status envelope used by the quiz controllers. Any exception becomes a 400 whose body
 * is the exception message. Inserts and updates share one POST endpoint, and RoleId chooses
 * between them.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using Microsoft.AspNetCore.Mvc;

namespace TordaVan.Api.Controllers
{
    [Route("api/[controller]")]
    [ApiController]

    public class RoleController : ControllerBase
    {
        private readonly IRoleRepository _roleRepo;
        public RoleController(IRoleRepository roleRepository)
        {
            _roleRepo = roleRepository ?? throw new ArgumentNullException(nameof(roleRepository));
        }

        /// <summary>
        /// The literal List segment takes routing precedence over the {roleId} parameter route, so
        /// api/Role/List reaches this action.
        /// </summary>
        [HttpGet]
        [Route("List")]
        public async Task<ActionResult> GetAll()
        {
            try
            {
                var result = await _roleRepo.GetAll();
                return Ok(result);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        [HttpGet]
        [Route("{roleId}")]
        public async Task<ActionResult> GetRoleDetails(int roleId)
        {
            try
            {
                var result = await _roleRepo.GetRoleDetails(roleId);
                return Ok(result);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        [HttpPost]
        public async Task<ActionResult> Post([FromBody] RoleModel objRole)
        {
            try
            {
                // RoleId 0 marks a new role and calls InsertRole; any other value, such as 5, is
                // sent to UpdateRole for that role.
                if (objRole.RoleId == 0)
                {
                    var result = await _roleRepo.InsertRole(objRole);
                    return Ok(result);
                }
                else
                {
                    var result = await _roleRepo.UpdateRole(objRole);
                    return Ok(result);
                }

            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        /// <summary>
        /// Shares the {roleId} template with the GET lookup; the HTTP verb decides which action
        /// runs.
        /// </summary>
        [HttpDelete("{roleId}")]
        public async Task<ActionResult> DeleteRole(int roleId)
        {
            try
            {
                var result = await _roleRepo.DeleteRole(roleId);
                return Ok(result);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }


        /// <summary>
        /// Returns the repository's dropdown data; the literal DropDown segment takes precedence
        /// over {roleId}, so it is not read as a role id.
        /// </summary>
        [HttpGet("DropDown")]
        public async Task<ActionResult> GetRoleForDdl()
        {
            try
            {
                var result = await _roleRepo.GetRoleForDdl();
                return Ok(result);
            }
            catch (Exception ex)
            {

                return BadRequest(ex.Message);
            }
        }

    }
}
