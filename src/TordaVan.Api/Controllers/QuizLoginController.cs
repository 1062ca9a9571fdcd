/*
 * Exposes quiz user login, dashboard counts, the user list and user deactivation over HTTP, and
 * hands each request to the injected quiz login repository. Each action wraps the repository's
 * answer in an anonymous JSON envelope whose status field is 1 on success and 0 otherwise. Login
 * answers HTTP 200 even when it fails, so callers must read status. The other three actions catch
 * any exception and answer HTTP 500 with the exception's message.
 */
using AutoMapper;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using Microsoft.AspNetCore.Mvc;

namespace TordaVan.Api.Controllers
{
    [Route("api/[controller]")]
    [ApiController]

    public class QuizLoginController : ControllerBase
    {
        private readonly IQuizLoginRepository _quizLoginRepository;
        private IMapper _mapper;
        public QuizLoginController(IQuizLoginRepository quizloginRepository)
        {
            // Fails at construction when no repository is supplied, so the actions below can use
            // it without a null check.
            _quizLoginRepository = quizloginRepository ?? throw new ArgumentNullException(nameof(quizloginRepository));
        }

        [HttpPost]
        public async Task<ActionResult<QuizLoginModel>> GetLoginDetails([FromForm] string mobileno, [FromForm] string Password, [FromForm] string token)
        {
            // Only the mobile number and password are checked; token may be null and is passed on
            // as is, and empty strings pass this check.
            if (mobileno != null && Password != null)
            {
                var quizLogin = await _quizLoginRepository.GetQuizLoginDetails(mobileno, Password, token);
                // An Id of 0 is taken to mean that no user matched the credentials.
                if (quizLogin.Value.Id != 0)
                {
                    return Ok(new { status = 1, responseCode = 200, quizLogin, message = "Login Success" });
                }

                // A credential mismatch still returns HTTP 200, with status 0 and the repository's
                // result.
                return Ok(new { status = 0, responseCode = 200, quizLogin, message = "Wrong phone number or Password!!" });
            }
            else
            {
                // Missing form fields give status 0 with no responseCode field, unlike the other
                // login replies.
                return Ok(new { status = 0, message = "No Record Found" });
            }
        }


        [HttpGet("count")]
        public async Task<ActionResult<QuizDashboardCounts>> GetDashboardCount()
        {
            try
            {
                var result = await _quizLoginRepository.GetDashboardCount();

                return Ok(new
                {
                    status = 1,
                    responseCode = 200,
                    message = "Success",
                    data = result
                });
            }
            catch (Exception ex)
            {
                // The exception's message is copied into the response body under error.
                return StatusCode(500, new
                {
                    message = "An error occurred while fetching user count.",
                    error = ex.Message
                });
            }
        }
        [HttpGet("UserList")]
        public async Task<ActionResult<QuizDashboardCounts>> GetUserList()
        {
            try
            {
                var result = await _quizLoginRepository.GetUserList();

                return Ok(new
                {
                    status = 1,
                    responseCode = 200,
                    message = "Success",
                    data = result
                });
            }
            catch (Exception ex)
            {
                return StatusCode(500, new
                {
                    message = "An error occurred while fetching user count.",
                    error = ex.Message
                });
            }
        }

        /// <summary>
        /// Deactivate Quiz User
        /// </summary>
        [HttpPut("Deactivate/{id}")]
        public async Task<IActionResult> DeleteUserAsync(int id)
        {
            try
            {
                // Success is reported whenever DeleteUser returns without throwing, whatever its
                // result holds.
                var result = await _quizLoginRepository.DeleteUser(id);

                return Ok(new
                {
                    status = 1,
                    responseCode = 200,
                    message = "User Deleted Successfully!!",
                    data = result
                });
            }
            catch (Exception ex)
            {
                return StatusCode(500, new
                {
                    message = "An error occurred while Deleting the User.",
                    error = ex.Message
                });
            }
        }
    }
}
