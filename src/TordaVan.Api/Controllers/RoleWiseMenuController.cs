/*
 * Manages role-wise menu records, with a per-company list, lookup by id, insert-or-update, delete,
 * and a menu lookup for a company and role pair. Every action passes its arguments to the injected
 * repository, returns the result bare with 200, and turns any exception into a 400 carrying the
 * exception message. Inserts and updates share one POST, and the posted model's Id chooses the
 * repository call. The CompanyRoleWiseMenu action differs from the others because its two ids come
 * from the query string, not the route.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using Microsoft.AspNetCore.Mvc;

namespace TordaVan.Api.Controllers
{
    [Route("api/[controller]")]
    [ApiController]

    public class RoleWiseMenuController : ControllerBase
    {
        private readonly IRoleWiseMenuRepository _roleWiseMenuRepo;
        public RoleWiseMenuController(IRoleWiseMenuRepository roleWiseMenuRepository)
        {
            _roleWiseMenuRepo = roleWiseMenuRepository ?? throw new ArgumentNullException(nameof(roleWiseMenuRepository));
        }

        /// <summary>
        /// The company id is part of the path, so api/RoleWiseMenu/List/3 lists entries for company
        /// 3.
        /// </summary>
        [HttpGet]
        [Route("List/{companyId}")]
        public async Task<ActionResult> GetAll(int companyId)
        {
            try
            {
                var result = await _roleWiseMenuRepo.GetAll(companyId);
                return Ok(result);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        /// <summary>
        /// Looks up a single role-wise menu record by its own id, not by company or role.
        /// </summary>
        [HttpGet]
        [Route("{id}")]
        public async Task<ActionResult> GetRoleWiseMenuDetails(int id)
        {
            try
            {
                var result = await _roleWiseMenuRepo.GetRoleWiseMenuDetails(id);
                return Ok(result);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        [HttpPost]
        public async Task<ActionResult> Post([FromBody] RoleWiseMenuModel objRoleWiseMenu)
        {
            try
            {
                // Id 0 means a new record and goes to InsertRoleWiseMenu; any nonzero Id, such as
                // 12, goes to UpdateRoleWiseMenu.
                if (objRoleWiseMenu.Id == 0)
                {
                    var result = await _roleWiseMenuRepo.InsertRoleWiseMenu(objRoleWiseMenu);
                    return Ok(result);
                }
                else
                {
                    var result = await _roleWiseMenuRepo.UpdateRoleWiseMenu(objRoleWiseMenu);
                    return Ok(result);
                }

            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }

        /// <summary>
        /// Uses the same {id} template as the GET lookup, and the DELETE verb selects this action.
        /// </summary>
        [HttpDelete("{id}")]
        public async Task<ActionResult> DeleteRoleWiseMenu(int id)
        {
            try
            {
                var result = await _roleWiseMenuRepo.DeleteRoleWiseMenu(id);
                return Ok(result);
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }



        /// <summary>
        /// Neither companyId nor roleId appears in the route template, so both are bound from the
        /// query string, as in CompanyRoleWiseMenu?companyId=2&amp;roleId=4.
        /// </summary>
        [HttpGet]
        [Route("CompanyRoleWiseMenu")]
        public async Task<ActionResult> CompanyRoleWiseMenu(int companyId, int roleId)
        {
            try
            {
                var result = await _roleWiseMenuRepo.CompanyRoleWiseMenu(companyId, roleId);
                return Ok(result);
            }
            catch (Exception ex)
            {

                return BadRequest(ex.Message);
            }
        }
    }
}
