/*
 * Exposes user accounts over HTTP under api/users, handing storage and password checks to the
 * injected user repository. Two anonymous login actions share one path: AuthenticateUser looks the
 * user up, then VerifyPasswordHash checks the password against the returned hash and salt. The two
 * differ only in how they bind the request and shape the response. Registration calls the
 * repository and then the email service, and update maps the incoming DTO to a model with
 * AutoMapper before saving.
 */
using AutoMapper;
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.DataTransferObjects;
using TordaVan.Api.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using System;
using System.Threading.Tasks;

namespace TordaVan.Api.Controllers
{
    /// <summary>
    /// The class-level Authorize covers every action, so only actions marked AllowAnonymous can be
    /// called without authentication.
    /// </summary>
    [Authorize]
    [Route("api/[controller]")]
    [ApiController]
    public class UsersController : ControllerBase
    {
        private IUserRepository _userRepo;
        private IMapper _mapper;
        private readonly AppSettings _appSettings;
        private readonly IEmailServiceRepository mailService;

        public UsersController(
            IUserRepository userRepo,
            IMapper mapper,
            IOptions<AppSettings> appSettings,
            IEmailServiceRepository mailService)
        {
            _userRepo = userRepo;
            _mapper = mapper;
            _appSettings = appSettings.Value;
            this.mailService=mailService;
        }

        [AllowAnonymous]
        [HttpPost("MobileAuthenticate")]
        public async Task<ActionResult> MobileAuthenticate([FromForm] LoginViewModel objLogin)
        {
            // Credentials are bound from form fields rather than JSON, and a null lookup result is
            // reported as an unregistered or inactive user.
            var authenticateUserResult = await _userRepo.AuthenticateUser(objLogin.UserName, objLogin.Password);

            // Both failure paths still answer with HTTP 200, so callers must read statuscode in
            // the body, where 0 means failure and 1 means success.
            if (authenticateUserResult == null)
                return Ok(new {
                statuscode = 0,
                message = "Either the user is not registered or inactive. Please contact administrator"
            });

            // A user returned by the lookup is not accepted on that alone; the supplied password
            // must also match the stored hash and salt.
            if (!_userRepo.VerifyPasswordHash(objLogin.Password, authenticateUserResult.PasswordHash, authenticateUserResult.PasswordSalt))
            {
                return Ok(new
                {
                    statuscode = 0,
                    message = "Username or password is incorrect"
                });
            }

            // The success payload calls the user id CustomerId and adds email and phone, which the
            // web login leaves out.
            return Ok(new
            {
                statuscode = 1,
                message = new
                {
                    CustomerId = authenticateUserResult.UserId,
                    CustomerName = authenticateUserResult.UserName,
                    CompanyId = authenticateUserResult.CompanyId,
                    RoleID = authenticateUserResult.RoleIds,
                    EmailID = authenticateUserResult.EmailId,
                    Phone=authenticateUserResult.PhoneNumber
                }
            });
        }
        [AllowAnonymous]
        [HttpPost("WebAuthenticate")]
        public async Task<ResultMessage> WebAuthenticate([FromBody] LoginViewModel objLogin)
        {
            // Binds JSON instead of a form and returns a ResultMessage whose MessageStatus is Fail
            // or Success, serialized as the response body.
            var authenticateUserResult = await _userRepo.AuthenticateUser(objLogin.UserName, objLogin.Password);


            if (authenticateUserResult == null)
            {
                return new ResultMessage
                {
                    StatusCode = MessageStatus.Fail,
                    MessageBody = "Either the user is not registered or inactive. Please contact administrator"
                };
            }
            if (!_userRepo.VerifyPasswordHash(objLogin.Password, authenticateUserResult.PasswordHash, authenticateUserResult.PasswordSalt))
            {
                return new ResultMessage
                {
                    StatusCode = MessageStatus.Fail,
                    MessageBody = "Username or password is incorrect"
                };
            }

            return new ResultMessage
            {
                StatusCode = MessageStatus.Success,
                MessageBody = new
                {
                    UserId = authenticateUserResult.UserId,
                    UserName = authenticateUserResult.UserName,
                    CompanyId = authenticateUserResult.CompanyId,
                    RoleID = authenticateUserResult.RoleIds,
                }
            };
        }



        [AllowAnonymous]
        [HttpPost("register")]
        public async Task<IActionResult> RegisterUser([FromBody] UserDto userDto)
        {
            try
            {
                // Register runs before the email is sent, so an AppException from it skips the
                // email. Exceptions of any other type are not caught here and leave the action.
                await _userRepo.Register(userDto, userDto.Password);
                await mailService.SendEmailAsync(userDto);
                return Ok();
            }
            catch (AppException ex)
            {
                return BadRequest(new { message = ex.Message });
            }
        }

        // Get Collection of all users
        [HttpGet]
        public IActionResult GetAllUsers()
        {
            var users = _userRepo.GetUsers();
            return Ok(users);
        }

        // Get Single user by their user id
        [HttpGet("{id}")]
        public async Task<ActionResult> GetUserById(int id)
        {
            var user = await _userRepo.GetUserDetails(string.Empty, id);
            return Ok(user);
        }

        // Update a single user, by supplying the user id in the url
        [HttpPut("{id}")]
        public IActionResult UpdateUser(int id, [FromBody] UserDto userDto)
        {
            //map dto to entity and set id
            var user = _mapper.Map<UserModel>(userDto);
            // The route id overwrites any id the mapping produced, so the request body cannot
            // choose which user gets updated.
            user.UserId = id;

            try
            {
                // The plain password is passed separately from the mapped model, and only an
                // AppException is turned into a 400 response.
                _userRepo.UpdateUser(user, userDto.Password);
                return Ok();
            }
            catch (AppException ex)
            {
                // return error message if there was an exception
                return BadRequest(new { message = ex.Message });
            }
        }

        // Delete a single user by supplying the user id in the url
        [HttpDelete("{id}")]
        public IActionResult DeleteUser(int id)
        {
            // Returns 200 whatever DeleteUser did, because its outcome is not inspected.
            _userRepo.DeleteUser(id);
            return Ok();
        }
    }
}
