/*
 * Takes training email details from a POST body and passes them to the injected mail service,
 * answering 200 once the send completes.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;

namespace TordaVan.Api.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class EmailController : ControllerBase
    {
        private readonly IEmailServiceRepository mailService;

        public EmailController(IEmailServiceRepository mailService)
        {
            this.mailService = mailService;
        }

        // Training email
        [HttpPost("SendEmailForTraining")]
        public async Task<IActionResult> SendEmailAsyncForTraining([FromBody] EmailInfo emailInfo)
        {
            // The catch only rethrows, so any failure from the mail service reaches the
            // framework's exception handling unchanged and Ok is never returned.
            try
            {
                await mailService.SendEmailAsyncForTraining(emailInfo);
                return Ok();
            }
            catch
            {
                throw;
            }
        }
    }
}
