/*
 * Registers a new user by handing the form-posted registration model to the injected repository
 * for insertion.
 */
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using Microsoft.AspNetCore.Mvc;
using System;
using System.Threading.Tasks;

namespace TordaVan.Api.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class UserRegistrationController : ControllerBase
    {
        private readonly IUserRegistrationRepository _UserRegistrationRepository;
      
        public UserRegistrationController(IUserRegistrationRepository userRegistrationRepository)
        {
            _UserRegistrationRepository = userRegistrationRepository ??
                                  throw new ArgumentNullException(nameof(userRegistrationRepository));
        }
        /// <summary>
        /// Binds from form fields rather than a JSON body. It returns nothing of its own, so
        /// success is an empty 200 and a repository exception is not caught here.
        /// </summary>
        [HttpPost]
        public async Task Post([FromForm] UserRegistrationModel objUserRegistration)
        {
            await _UserRegistrationRepository.InsertUserAsync(objUserRegistration);
        }
      

    }
}
