/*
 * Registers a new quiz user by passing the posted model to the injected registration repository.
 * Success and failure both return HTTP 200, and status 1 or 0 in the body tells them apart.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using Microsoft.AspNetCore.Mvc;

namespace TordaVan.Api.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class QuizUserRegisterationController : ControllerBase
    {
        private readonly IQuizUserRegistrationRepository _QuizUserRegistrationRepository;
        public QuizUserRegisterationController(IQuizUserRegistrationRepository quizUserRegistrationRepository)
        {
            _QuizUserRegistrationRepository = quizUserRegistrationRepository ?? throw new ArgumentNullException(nameof(quizUserRegistrationRepository));
        }

        [HttpPost]
        public async Task<ActionResult> Post([FromBody] QuizUserRegistrationModel objQuizUserRegistration)
        {
            try
            {

                    // The repository's return value is not checked, so any call that completes
                    // without an exception is reported as a successful registration.
                    var result = await _QuizUserRegistrationRepository.InsertQuizUserAsync(objQuizUserRegistration);
                    return Ok(new { status=1,message="Registration Successful!!" });
                 
            }
            catch (Exception)
            {
                // Every exception maps to status 0 with a fixed message, and the exception detail
                // is not exposed to the client.
                return Ok(new { status = 0, message = "Registration not Successful , Please try agian!!" });
            }
        }
    }

}
