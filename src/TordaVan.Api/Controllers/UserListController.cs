/*
 * Lists the users of one company and changes a user's status. Each call is forwarded to the
 * injected repository and its outcome is wrapped in an HTTP result.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;

namespace TordaVan.Api.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class UserListController : ControllerBase
    {
        private readonly IUserListRepository _userListRepo;

        public UserListController(IUserListRepository userListRepository)
        {
            _userListRepo = userListRepository ??
                                  throw new System.ArgumentNullException(nameof(userListRepository));
        }

        [HttpGet]
        [Route("UserList/{companyId}")]
        public async Task<ActionResult> GetUserListAll(int companyId)
        {
            // Any exception from the repository becomes a 400 response whose body is the
            // exception's message, instead of a server error.
            try
            {
                return Ok(await _userListRepo.GetUserListAll(companyId));
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }
        /// <summary>
        /// The status change arrives as a JSON body, and the repository's return value becomes the
        /// 200 body.
        /// </summary>
        [HttpPost("UpdateStatus")]
        public async Task<ActionResult> Update([FromBody] UserListDto objStatus)
        {
            try
            {
                return Ok(await _userListRepo.UpdateUserStatus(objStatus));
            }
            catch (Exception ex)
            {
                return BadRequest(ex.Message);
            }
        }
    }
}
